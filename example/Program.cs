// The start: does Unity's part for the scripts and prints the picture.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static string Run(string[] lines)
    {
        // The static scene list and the quit flag are reset so each run starts empty.
        GameObject.all.Clear();
        Application.quit = false;
        UpdateScript updateScript = new GameObject("UpdateScript", typeof(UpdateScript)).GetComponent<UpdateScript>();
        updateScript.buttons = Enumerable.Range(0, 15).Select(i => new Image()).ToList();
        updateScript.but_texture = Enumerable.Range(0, 15).Select(i => new Sprite()).ToList();
        updateScript.but_sprite_act = Enumerable.Range(0, 15).Select(i => new Sprite()).ToList();
        updateScript.SendMessage("Awake");
        foreach (string line in lines)
        {
            string[] words = line.Split(' ');
            bool button = int.TryParse(line, out int index);
            // A line of two numbers is a fresh click that is also held; a longer line such as
            // "drag 4 8" is only held; the last two words give the position.
            Input.mouseDown = words.Length == 2;
            Input.mouseHeld = words.Length > 1;
            if (Input.mouseHeld) Input.mousePosition = new Vector3(float.Parse(words[^2]), float.Parse(words[^1]), 0);
            // Lines that are neither a number nor mouse input must name a KeyCode, or Enum.Parse
            // throws.
            Input.key = button || Input.mouseHeld ? KeyCode.None : Enum.Parse<KeyCode>(line);
            if (button) updateScript.ChangeMode(index);
            updateScript.SendMessage("Update");
            if (Application.quit) break;
        }
        // Joins the mode's class name, the index of the button showing an active sprite (-1 if
        // none), and one line per object with its kind and points.
        return updateScript.mode.GetType().Name + " " + updateScript.buttons.FindIndex(b => updateScript.but_sprite_act.Contains(b.sprite))
            + string.Concat(GameObject.FindObjectsOfType<WhatIsThat>().Select(w => "\n" + w.what + " " + string.Join(" ", w.standardPoints)));
    }
    public static void Main() => Console.WriteLine(Run(Console.In.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries)));
}
