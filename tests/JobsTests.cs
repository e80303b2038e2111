/*
 * Runs the program on scripted input and checks that the printed picture contains the expected
 * lines. Every case first chooses button 1 and clicks (0,0), (4,0), (0,4) and (4,4).
 */
using Xunit;

public class JobsTests
{
    /// <summary>
    /// One case expects Escape to stop the run, so the trailing 2 never changes the mode. Another
    /// expects collinear points to leave a circle with no points.
    /// </summary>
    [Theory]
    [InlineData("6\nEscape\n2", "StandardCircleMode 6")]
    [InlineData("3\n9 9\n0 0\n4 0", "section (0, 0) (4, 0)")]
    [InlineData("4\n0 0\n0 4", "ray (0, 0) (0, 4)")]
    [InlineData("5\n4 0\n0 4", "line (4, 0) (0, 4)")]
    [InlineData("6\n0 0\n4 0", "circle (0, 0) (4, 0)")]
    [InlineData("7\n0 0\n4 0\n0 4", "circle (2, 2) (0, 0)")]
    [InlineData("1\n8 0\n7\n0 0\n4 0\n8 0", "circle ")]
    [InlineData("8\n0 0\n4 0", "point (2, 0)")]
    [InlineData("U\n0 0\n4 0\n0 4", "arc (0, 0) (4, 0) (0, 4)")]
    [InlineData("3\n0 0\n4 0\nP\n2 0\n0 4", "line (0, 4) (0, 8)")]
    [InlineData("M\n0 0\n4 0", "line (2, 0) (2, 4)")]
    [InlineData("5\n0 0\n4 4\n6\n0 0\n4 0\nI\n0 -4\n1 1", "point (2.83, 2.83)\npoint (-2.83, -2.83)")]
    [InlineData("6\n0 0\n4 0\n4 0\n0 0\nI\n0 -4\n4 -4", "point (2, 3.46)\npoint (2, -3.46)")]
    [InlineData("3\n0 0\n4 0\n0 4\n4 4\nI\n2 0\n2 4\n0\n9 9\n4 4\ndrag 4 8", "point (-4, 0)")]
    [InlineData("4\n0 0\n4 0\nX\n9 0", "section (0, 0) (4, 0)")]
    [InlineData("5\n0 0\n4 0\nL\n9 0\n0 4", "point (0, -4)")]
    [InlineData("8\n0 0\n4 0\n0\n4 0\ndrag 6 0\n3 0\ndrag 3 3", "point (3, 0)")]
    [InlineData("3\n0 0\n4 0\n1\n5 5\n2\n0 0", "point (4, 4)\npoint (5, 5)")]
    public void Job(string typed, string picture) => Assert.Contains(picture + "\n", Program.Run(("1\n0 0\n4 0\n0 4\n4 4\n" + typed).Split('\n')) + "\n");
}
