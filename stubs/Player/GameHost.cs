// Stand-in for the Unity player: lays out the game's scene, runs frames and carries out typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class GameHost
{
    /// <summary>
    /// Frames run after a click, so the forms' tweens and callbacks play out.
    /// </summary>
    public const float ClickSeconds = 1f;

    /// <summary>
    /// Starts the game afresh: an empty scene and fresh game statics (like Unity's domain reload), then the scene
    /// the game's Unity scene holds (main camera, UI root with its camera, Main); runs frames until the data is
    /// loaded and the first form is in.
    /// </summary>
    public static Main Boot()
    {
        EngineHost.Reset();
        ResetGameStatics();

        GameObject cameraObj = new GameObject("Main Camera");
        cameraObj.tag = "MainCamera";
        Camera mainCamera = cameraObj.AddComponent<Camera>();
        mainCamera.orthographicSize = ConstPreference.GAME_SCREEN_HEIGHT / 2;
        GameObject uiRoot = new GameObject("UI Root");
        GameObject uiCameraObj = new GameObject("Camera");
        uiCameraObj.transform.parent = uiRoot.transform;
        Camera uiCamera = uiCameraObj.AddComponent<Camera>();

        Main main = new GameObject("Main").AddComponent<Main>();
        main.MainCamera = mainCamera;
        main.UICamera = uiCamera;
        main.UIRoot = uiRoot;

        for (int i = 0; i < 600 && !main.IsReady && !EngineHost.QuitRequested; i++)
        {
            EngineHost.Frame();
        }
        if (!main.IsReady)
        {
            throw new InvalidOperationException("the game did not finish loading");
        }
        EngineHost.Run(ClickSeconds);
        return main;
    }

    /// <summary>
    /// Unity reloads the scripts before each play, so the game's static state starts afresh: the singletons are
    /// dropped (made again on first use), the layer list emptied, Global's managers and state made new.
    /// </summary>
    static void ResetGameStatics()
    {
        foreach (Type t in new[] { typeof(DataManager), typeof(GUIManager), typeof(LayerManager), typeof(MainPlayerManager), typeof(EffectManager) })
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (f.FieldType == t)
                {
                    f.SetValue(null, null);
                }
                else if (f.FieldType == typeof(ArrayList))
                {
                    f.SetValue(null, new ArrayList());
                }
            }
        }
        foreach (FieldInfo f in typeof(Global).GetFields(BindingFlags.Static | BindingFlags.Public))
        {
            if (f.FieldType.Assembly == typeof(Global).Assembly)
            {
                f.SetValue(null, Activator.CreateInstance(f.FieldType));
            }
        }
        Global.CurState = GameState.Gaming;
    }

    /// <summary>
    /// Carries out one command line, writing what it shows to output; false when the session ends.
    /// </summary>
    public static bool Execute(string line, TextWriter output)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return !EngineHost.QuitRequested;
        }
        float seconds;
        switch (words[0])
        {
            case "quit":
                EngineHost.QuitRequested = true;
                break;
            case "show":
                output.Write(Show());
                break;
            case "click":
                if (words.Length != 2)
                {
                    output.WriteLine("error: usage: click <button name>");
                }
                else if (!Click(words[1]))
                {
                    output.WriteLine("error: no active button '" + words[1] + "' in an open form");
                }
                break;
            case "slide":
                float value;
                if (words.Length != 3 || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0 || value > 1)
                {
                    output.WriteLine("error: usage: slide <slider name> <value 0..1>");
                }
                else if (!Slide(words[1], value))
                {
                    output.WriteLine("error: no active slider '" + words[1] + "' in an open form");
                }
                break;
            case "key":
                if (words.Length != 3 || !"wasd".Contains(words[1]) || words[1].Length != 1 || !TryParseSeconds(words[2], out seconds))
                {
                    output.WriteLine("error: usage: key <w|a|s|d> <seconds>");
                }
                else
                {
                    Input.SetKey(words[1], true);
                    EngineHost.Run(seconds);
                    Input.SetKey(words[1], false);
                }
                break;
            case "wait":
                if (words.Length != 2 || !TryParseSeconds(words[1], out seconds))
                {
                    output.WriteLine("error: usage: wait <seconds>");
                }
                else
                {
                    EngineHost.Run(seconds);
                }
                break;
            default:
                output.WriteLine("error: unknown command '" + words[0] + "' (click, slide, key, wait, show, quit)");
                break;
        }
        if (EngineHost.QuitRequested)
        {
            EngineHost.DisableScene();
        }
        return !EngineHost.QuitRequested;
    }

    static bool TryParseSeconds(string text, out float seconds)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0;
    }

    /// <summary>
    /// The open forms, topmost first: the tips (on the tips layer), then the other forms; latest first in each.
    /// </summary>
    static List<KeyValuePair<string, GameObject>> OpenForms()
    {
        List<KeyValuePair<string, GameObject>> forms = new List<KeyValuePair<string, GameObject>>();
        int tipsCount = 0;
        foreach (KeyValuePair<string, MGObject> form in Global.GUIMgr.UIFormList)
        {
            GameObject obj = form.Value.DisplayObject;
            if (obj != null && obj.activeInHierarchy)
            {
                bool isTips = form.Key.StartsWith("Tips");
                forms.Insert(isTips ? 0 : tipsCount, new KeyValuePair<string, GameObject>(form.Key, obj));
                tipsCount += isTips ? 1 : 0;
            }
        }
        return forms;
    }

    /// <summary>
    /// Each open form's name, then the text of its active labels, one per line, indented.
    /// </summary>
    public static string Show()
    {
        StringWriter text = new StringWriter();
        foreach (KeyValuePair<string, GameObject> form in OpenForms())
        {
            text.WriteLine(form.Key);
            foreach (UILabel label in form.Value.GetComponentsInChildren<UILabel>())
            {
                if (!string.IsNullOrEmpty(label.text))
                {
                    text.WriteLine("  " + label.text.Replace("\n", " "));
                }
            }
        }
        return text.ToString();
    }

    /// <summary>
    /// The active component of that type and name in the topmost open form that has one, or null.
    /// </summary>
    static T FindInOpenForms<T>(string name) where T : Component
    {
        foreach (KeyValuePair<string, GameObject> form in OpenForms())
        {
            T found = form.Value.GetComponentsInChildren<T>().FirstOrDefault(c => c.name == name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Taps the active button of that name in the topmost open form that has one, then runs ClickSeconds.
    /// </summary>
    public static bool Click(string buttonName)
    {
        UIButton button = FindInOpenForms<UIButton>(buttonName);
        if (button == null)
        {
            return false;
        }
        button.SendMessage("OnClick");
        EngineHost.Run(ClickSeconds);
        return true;
    }

    /// <summary>
    /// Sets the value of the active slider of that name in the topmost open form that has one, as a drag does (its
    /// onChange runs), then runs ClickSeconds.
    /// </summary>
    public static bool Slide(string sliderName, float value)
    {
        UISlider slider = FindInOpenForms<UISlider>(sliderName);
        if (slider == null)
        {
            return false;
        }
        slider.value = value;
        EngineHost.Run(ClickSeconds);
        return true;
    }
}
