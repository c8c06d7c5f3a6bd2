/*
 * A Unity component that turns colon-separated strings into typed static C# events for combination
 * keys, controller keys and the two sticks. Instance finds an existing component in the scene or
 * creates a persistent GameObject named NibiruListener. Each private handler takes a single
 * string, the form Unity uses for messages sent to a GameObject by name. The handler splits that
 * string on ':' and raises its event only when something is subscribed.
 */
using UnityEngine;
using System;
using System.Globalization;

public class NibiruListener : MonoBehaviour {
    static  NibiruListener _instance;

    #region Comb key
    public static event Action<int, string> OnCombKeyEventStartEvent;
    public static event Action<int, string> OnCombKeyEventOverEvent;
    #endregion

    #region Controller Key
    public static event Action<int, int> OnControllerKeyDownEvent;
    public static event Action<int, int> OnControllerKeyUpEvent;
    #endregion

    #region Controller stick event
    public static event Action<int, float, float> OnLeftStickChangedEvent;
    public static event Action<int, float, float> OnRightStickChangedEvent;
    #endregion
    
    #region instance
    public static NibiruListener Instance{
        get {
            // Unity's overloaded bool test treats a destroyed listener as missing, so it is found
            // again or recreated.
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(NibiruListener)) as NibiruListener;
                
                if (!_instance)
                {
                    GameObject obj = new GameObject("NibiruListener");
                    _instance = obj.AddComponent<NibiruListener>();
                    // Keeps the object across scene loads so the events keep firing after a scene
                    // change.
                    DontDestroyOnLoad(obj);
                }
            }
            return _instance;
        }
    }
    #endregion

    #region Delegates Comb Key
    /// <summary>
    /// "1:jump" raises (1, "jump"); extra fields are dropped, so "1:a:b" passes only "a". Parsing
    /// runs only when a subscriber exists, because it sits inside the Invoke arguments.
    /// </summary>
    void onCombKeyEventStart(string data){
        if (data == null)
            return;
        var nums = data.Split (new char[]{ ':' });
        if (OnCombKeyEventStartEvent != null)
            OnCombKeyEventStartEvent.Invoke (int.Parse(nums[0]), nums[1]);
    }

    void onCombKeyEventOver(string data){
        if (data == null)
            return;
        var nums = data.Split (new char[]{ ':' });
        if (OnCombKeyEventOverEvent != null)
            OnCombKeyEventOverEvent.Invoke (int.Parse(nums[0]), nums[1]);
    }
    #endregion

    #region Delegates Controller Key
    /// <summary>
    /// "1:99" raises (1, 99); both fields must be integers or int.Parse throws before the event
    /// fires.
    /// </summary>
    void onControllerKeyDown(string data){
        if (data == null)
            return;
        var nums = data.Split (new char[]{ ':' });
        if (OnControllerKeyDownEvent != null)
            OnControllerKeyDownEvent.Invoke (int.Parse(nums[0]), int.Parse(nums[1]));
    }
    void onControllerKeyUp(string data){
        if (data == null)
            return;
        var nums = data.Split (new char[]{ ':' });
        if (OnControllerKeyUpEvent != null)
            OnControllerKeyUpEvent.Invoke (int.Parse(nums[0]), int.Parse(nums[1]));
    }

    #endregion

    #region Delegates Controller Stick
    /// <summary>
    /// "1:0.5:-0.25" raises (1, 0.5f, -0.25f). InvariantCulture makes '.' the decimal separator
    /// whatever the device locale, so a locale using commas does not misread the value.
    /// </summary>
    void onLeftStickChanged(string data){
        if (data == null)
            return;
        var nums = data.Split (new char[]{ ':' });
        if (OnLeftStickChangedEvent != null)
            OnLeftStickChangedEvent.Invoke (int.Parse(nums[0]), float.Parse(nums[1], CultureInfo.InvariantCulture), float.Parse(nums[2], CultureInfo.InvariantCulture));
    }

    void onRightStickChanged(string data){
        if (data == null)
            return;
        var nums = data.Split (new char[]{ ':' });
        if (OnRightStickChangedEvent != null)
            OnRightStickChangedEvent.Invoke (int.Parse(nums[0]), float.Parse(nums[1], CultureInfo.InvariantCulture), float.Parse(nums[2], CultureInfo.InvariantCulture));
    }

    #endregion

}
