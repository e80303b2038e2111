/*
 * UpdateScript runs the active construction mode every frame and switches modes from UI buttons or
 * keyboard shortcuts. It also keeps a list of UpdateScriptSupport items and drops any whose Work
 * returns false. Each item links a drawn GameObject to source objects. It copies their
 * standardPoints into its parameters, redraws only when these change, and publishes its own
 * standardPoints on its WhatIsThat. The constructed object can then serve as a source for others.
 * Items must be registered through Add after Awake has created the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EvklidFunctions;


public class UpdateScript : MonoBehaviour
{
    /// <summary>
    /// Captured once in Awake, so buttons added to the list later are not handled by ChangeMode.
    /// </summary>
    int num_buttons;
    public List<Image> buttons;
    public List<Sprite> but_texture, but_sprite_act;
    public BaseMode mode;
    List<UpdateScriptSupport> items;
    List<BaseMode> but_modes;
    private void Awake()
    {
        // The order must match buttons, but_texture and but_sprite_act, because ChangeMode uses
        // one index for all four lists.
        but_modes = new List<BaseMode>
        {
            new MoveMode(),
            new StandardPointMode(),
            new DeleteMode(),

            new StandardSectionMode(),
            new StandardRayMode(),
            new StandardLineMode(),

            new StandardCircleMode(),
            new CircleFrom3PointsMode(),

            new MiddleMode(),

            new StandardArcMode(),

            new PerpendicularMode(),
            new MiddlePerpendicularMode(),

            new IntersectMode(),

            new LimitLinesMode(),
            new LineSymmetryMode()
        };
        mode = new MoveMode();
        items = new List<UpdateScriptSupport>();
        num_buttons = buttons.Count;
    }
    private void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
            return;
        }
        UpdateMode();
        // The list is rebuilt each frame. An item is kept only while Work returns true, which
        // happens unless the item or one of its sources has been destroyed.
        List<UpdateScriptSupport> needed = new List<UpdateScriptSupport>();
        foreach (UpdateScriptSupport item in items)
        {
            if (item.Work())
            {
                needed.Add(item);
            }
        }
        items = needed;
    }
    /// <summary>
    /// Every button gets its inactive sprite except ind_but. An out-of-range index leaves the mode
    /// unchanged. Button modes are shared instances and are reused on each switch.
    /// </summary>
    public void ChangeMode(int ind_but)
    {
        for (int i = 0; i < num_buttons; i++)
        {
            if (i == ind_but)
            {
                buttons[i].sprite = but_sprite_act[i];
                mode.Finish();
                mode = but_modes[i];
            }
            else
            {
                buttons[i].sprite = but_texture[i];
            }
        }
    }
    public void UpdateMode()
    {
        // The current mode updates before the keys are read, so a mode picked by key first runs
        // next frame. If several keys are pressed together, each is applied in turn and the last
        // one stays.
        mode.Update();

        if (Input.GetKeyDown(KeyCode.U))
        {
            // Keyboard shortcuts create fresh mode instances and leave the button sprites as they
            // are.
            mode.Finish();
            mode = new StandardArcMode();
        }
        if (Input.GetKeyDown(KeyCode.I))
        {
            mode.Finish();
            mode = new IntersectMode();
        }
        if (Input.GetKeyDown(KeyCode.M))
        {
            mode.Finish();
            mode = new MiddlePerpendicularMode();
        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            mode.Finish();
            mode = new PerpendicularMode();
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
            mode.Finish();
            mode = new LimitLinesMode();
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            mode.Finish();
            mode = new LineSymmetryMode();
        }
    }
    public void Add(UpdateScriptSupport item)
    {
        items.Add(item);
    }
}
public class UpdateScriptSupport
{
    private readonly GameObject gameObject;
    private readonly LineRenderer lineRenderer;
    /// <summary>
    /// Row i holds the standardPoints copied from gameObjects[i]. init receives the array by
    /// reference and may replace it or add more rows.
    /// </summary>
    private Vector[][] parameters;
    private readonly DrawFuncDelegat draw;
    private readonly MeshCollider meshCollider;
    private readonly Mesh mesh;
    private readonly GetObjectType[] types;
    private readonly GameObject[] gameObjects;
    private readonly GetStandardPointsDelegat standardPointsGetter;
    private readonly WhatIsThat whatIsThat;
    private readonly int n;
    /// <summary>
    /// State that init and draw can pass between calls through a reference.
    /// </summary>
    private object[] other;
    public UpdateScriptSupport(
        GameObject gameObject,
        DrawFuncDelegat draw,
        GetObjectType[] types,
        GetStandardPointsDelegat standardPointsGetter,
        GetObjectType what,
        GameObject[] gameObjects,
        InitFuncDelegat init)
    {
        this.gameObject = gameObject;
        lineRenderer = gameObject.GetComponent<LineRenderer>();
        // Resizing the null field creates a new array. The copy keeps later changes to the
        // caller's array from reaching this item.
        System.Array.Resize(ref this.types, types.Length);
        System.Array.Copy(types, this.types, types.Length);
        System.Array.Resize(ref this.gameObjects, gameObjects.Length);
        System.Array.Copy(gameObjects, this.gameObjects, gameObjects.Length);
        n = this.types.Length;
        this.draw = draw;
        mesh = new Mesh();
        parameters = new Vector[n][];
        for (int i = 0; i < parameters.Length; i++)
        {
            parameters[i] = new Vector[1];
        }
        meshCollider = gameObject.GetComponent<MeshCollider>();
        this.standardPointsGetter = standardPointsGetter;
        this.whatIsThat = gameObject.GetComponent<WhatIsThat>();
        this.whatIsThat.what = what;
        this.other = new object[0];
        // Work runs straight away so the object is drawn at creation, unless the sources' points
        // already match the parameters left by init.
        init(ref parameters, lineRenderer, this.gameObject, this.types, ref other, this.gameObjects);
        Work();
    }
    /// <summary>
    /// A destroyed source destroys this object as well. The item is then dropped from UpdateScript
    /// on this or the next frame, when gameObject compares equal to null.
    /// </summary>
    private bool Check()
    {
        if (gameObject == null) return false;
        for (int i = 0; i < n; i++)
        {
            if (gameObjects[i] == null)
            {
                GameObject.Destroy(gameObject);
                return false;
            }
        }
        return true;
    }
    // Возвращает true, если параметры изменились, иначе false
    private bool SetUpParameters()
    {
        // Rows beyond n are copied unchanged. Only the first n rows are replaced with the current
        // points of the sources.
        Vector[][] newParameters = new Vector[parameters.Length][];
        for (int j = 0; j < parameters.Length; j++)
        {
            System.Array.Resize(ref newParameters[j], parameters[j].Length);
            for (int k = 0; k < parameters[j].Length; k++)
            {
                newParameters[j][k] = parameters[j][k];
            }
        }
        for (int i = 0; i < n; i++)
        {
            Vector[] sp = gameObjects[i].GetComponent<WhatIsThat>().standardPoints;
            System.Array.Resize(ref newParameters[i], sp.Length);
            for (int j = 0; j < sp.Length; j++)
            {
                newParameters[i][j] = sp[j];
            }
        }

        bool allEq = true;
        // A change in the length or any element of a source row counts as a change.
        for (int i = 0; i < n; i++)
        {
            if (parameters[i].Length != newParameters[i].Length)
            {
                allEq = false;
            }
            if (!allEq) break;
            for (int j = 0; j < parameters[i].Length; j++)
            {
                if (parameters[i][j] != newParameters[i][j])
                {
                    allEq = false;
                    break;
                }
            }
        }
        // This runs before the parameters are stored, so non-finite input leaves the stored
        // parameters as they were.
        for (int i = 0; i < n; i++)
        {
            for (int j = 0; j < newParameters[i].Length; j++)
            {
                if (!DrawerEvklid.IsNormal(newParameters[i][j]))
                {
                    throw new System.NotFiniteNumberException(
                        string.Format(
                            "newParameter[{0}][{1}]={2}", i, j, newParameters[i][j]
                        )
                    );
                }
            }
        }
        if (!allEq)
        {
            for (int j = 0; j < n; j++)
            {
                System.Array.Resize(ref parameters[j], newParameters[j].Length);
                for (int k = 0; k < parameters[j].Length; k++)
                {
                    parameters[j][k] = newParameters[j][k];
                }
            }
            return true;
        }
        return false;
    }
    // Возвращает true, если функция нужна, иначе false
    public bool Work()
    {
        try
        {
            // A false result only means the object is gone. Unchanged sources return true without
            // redrawing.
            if (!Check()) return false;
            if (!SetUpParameters()) return true;
            draw(ref parameters, lineRenderer, gameObject, types, ref other);
            whatIsThat.standardPoints = standardPointsGetter(ref parameters, types);
            if (lineRenderer != null)
            {
                // The collider mesh is rebuilt from the line, so hit tests follow the new shape.
                lineRenderer.BakeMesh(mesh, false);
                meshCollider.sharedMesh = mesh;
            }
            return true;
        }
        catch (System.NotFiniteNumberException)
        {
            // Filling the points with NaN makes every dependent item throw
            // NotFiniteNumberException in SetUpParameters. An invalid result therefore hides the
            // whole chain built on it, and each item hides itself again once its inputs are valid.
            for (int i = 0; i < whatIsThat.standardPoints.Length; i++)
            {
                whatIsThat.standardPoints[i] = new Vector(float.NaN, float.NaN);
            }
            if (lineRenderer != null)
            {
                lineRenderer.positionCount = 0;
            }
            else
            {
                // Objects without a line are hidden by moving them to y = -100.
                gameObject.transform.localPosition = new Vector3(0, -100, 0);
            }
            return true;
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            for (int i = 0; i < whatIsThat.standardPoints.Length; i++)
            {
                whatIsThat.standardPoints[i] = new Vector(float.NaN, float.NaN);
            }
            if (lineRenderer != null)
            {
                lineRenderer.positionCount = 0;
            }
            else
            {
                gameObject.transform.localPosition = new Vector3(0, -100, 0);
            }
            Debug.Log(e);
            return true;
        }
    }
}
