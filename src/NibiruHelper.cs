/*
 * Wraps a Java helper class for game-controller input behind a lazily created singleton. The first
 * read of Instance makes sure the NibiruListener component exists. It then loads the Java class
 * and calls its onCreate with Unity's current activity, and if any of that throws, the Java handle
 * is cleared. Every public method forwards its arguments unchanged to a static Java method of the
 * same name. When the handle is null, a method does nothing and returns 0 or false. The integer
 * constants are values for the key, stick-mode and axis parameters.
 */
using UnityEngine;
using System;

public sealed class NibiruHelper{
    /// <summary>
    /// Key codes for RegisterContinuesKey, RegisterCombKey, SetAutoKeyUpKeys and SetHideCursorKey;
    /// no translation happens in C#, the number is sent to Java as is.
    /// </summary>
    public const int KEYCODE_L1 = 102;
    public const int KEYCODE_R1 = 103;
    public const int KEYCODE_LEFT = 21;
    public const int KEYCODE_RIGHT = 22;
    public const int KEYCODE_UP = 19;
    public const int KEYCODE_UP_LEFT = 125;
    public const int KEYCODE_UP_RIGHT = 126;
    public const int KEYCODE_DOWN = 20;
    public const int KEYCODE_DOWN_LEFT = 127;
    public const int KEYCODE_DOWN_RIGHT = 128;
    public const int KEYCODE_X = 98;
	public const int KEYCODE_Y = 96;
    public const int KEYCODE_A = 99;
	public const int KEYCODE_B = 97;
    public const int KEYCODE_SELECT = 109;
    public const int KEYCODE_START = 108;
    
    /// <summary>
    /// Values for the mode argument of SetMouseStick; the numbers are not in declaration order,
    /// ARROW is 2 while LEFT is 0 and RIGHT is 1.
    /// </summary>
    public const int MOUSE_STICK_MODE_ARROW = 2 ;
    public const int MOUSE_STICK_MODE_LEFT = 0 ;
    public const int MOUSE_STICK_MODE_RIGHT = 1 ;

    /// <summary>
    /// Values for the axis argument of GetStickAxis, GetAccAxis and GetGyroAxis.
    /// </summary>
    public const int AXIS_X = 0;
    public const int AXIS_Y = 1;
    public const int AXIS_Z = 2;
    public const int AXIS_RZ = 3;
    public const int AXIS_HAT_X = 4;
    public const int AXIS_HAT_Y = 5;

    /// <summary>
    /// Handle to the static Java class; null means unavailable, and every method checks it before
    /// calling, so a failed load turns the whole API into no-ops instead of exceptions.
    /// </summary>
    AndroidJavaClass _helper = null;

    #region instance
    /// <summary>
    /// Private, so Instance is the only way to build one.
    /// </summary>
    NibiruHelper()
    {
        try{
            // Reading NibiruListener.Instance finds or creates the listener component, so it
            // exists before the Java side is initialised; setting enabled also re-enables it if it
            // had been disabled.
            NibiruListener.Instance.enabled = true;
            // The AndroidJavaClass constructor throws when the class cannot be loaded, which lands
            // in the catch below.
            _helper = new AndroidJavaClass("com.h.a.z.u.nibiru.NibiruHelper4Unity");
            Debug.Log("NibiruHelper : " + _helper);
            if(_helper != null)
            {
                // The using blocks release the JNI references to UnityPlayer and the activity once
                // onCreate returns; the activity is the only argument onCreate receives.
                using(var ajc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                    using (var ctx = ajc.GetStatic<AndroidJavaObject> ("currentActivity")) {
                        _helper.CallStatic ("onCreate", ctx);
                    }
                }
            }
        }catch(Exception exp){
            // Only the stack trace is logged, not the message; resetting _helper makes sure a
            // partly initialised handle is never used.
            Debug.LogWarning(exp.StackTrace);
            _helper = null;
        }
    }

    static NibiruHelper _instance = null;

    public static NibiruHelper Instance { 
        get{
            // A failed load is not retried: the instance is kept with a null handle and later
            // reads return that same object.
            if(_instance == null)
                _instance = new NibiruHelper();

            return _instance;
        }
    }
    #endregion
    // 配置连发按键需要监听的按键，可使用本类中预定义好的KEYCODE常量
    public void RegisterContinuesKey(int key){
        if(_helper != null)
            _helper.CallStatic ("registerContinuesKey", key);
    }

    // 连发之间的间隔时间，参数单位是毫秒，默认100毫秒
    public void SetContinuesKeyIntervalTime(int time){
        if(_helper != null)
            _helper.CallStatic ("setContinuesKeyIntervalTime", time);
    }

    public void SetCombKeyIntervalTime(int time){
        if(_helper != null)
            _helper.CallStatic ("setCombKeyIntervalTime", time);
    }

    // 在Unity中查询左右摇杆
    //
    // 摇杆有四个坐标值，x,y,z,rz，还有两个HAT_X, HAT_Y坐标，
    // x,y为左摇杆，z,rz为右摇杆，hat_x,hat_y为侧键
    // 各轴的值均为float，范围-1~1，未做处理，使用值可能是条状数据，你自己查看

    //   player: 表示读取哪个接口的摇杆，具体接口为第几个控制器，player取值1-4之间
    //   axis:表示要读取的轴要参考本类上的定义
    public float GetStickAxis(int player, int axis){
        // Returns 0 for every axis when Java is unavailable, which looks the same as a centred
        // stick.
        if(_helper != null)
            return _helper.CallStatic<float> ("getStickAxis", player, axis);
        return 0;
    }

    // 在Unity中查询六轴
    //
    // player:和上面的含义一样，player取值1-4之间
    // axis: 参考本类上的定义
    // 六轴读取的值为double类型，原始数据未处理请自行处理
    public double GetAccAxis(int player, int axis){
        // CallStatic<double> builds a JNI signature with a double return, so the Java method has
        // to return double; changing the generic argument to float would look up a different
        // signature.
        if(_helper != null)
            return _helper.CallStatic<double> ("getAccAxis", player, axis);
        return 0;
    }
    // 在Unity中查询六轴
    //
    // player:和上面的含义一样，player取值1-4之间
    // axis: 参考本类上的定义
    // 六轴读取的值为double类型，原始数据未处理请自行处理
    public double GetGyroAxis(int player, int axis){
        if(_helper != null)
            return _helper.CallStatic<double> ("getGyroAxis", player, axis);
        return 0;
    }

    // 在Unity中调用，用于设置执行愿意给中需要每隔五十毫秒发出ACTION_UP事件的按键
    public void SetAutoKeyUpKeys(int[] keys){
        // The int[] is marshalled to a Java int array for the call.
        if(_helper != null)
            _helper.CallStatic ("setAutoKeyUpKeys", keys);
    }

    // 在Unity中调用，用于注册组合按键
    public void RegisterCombKey(string keyName, int key1, int key2){
        if(_helper != null)
            _helper.CallStatic ("registerCombKey", keyName, key1, key2);
    }

    /// <summary>
    /// Three-key variant; the argument count selects the matching Java overload of registerCombKey.
    /// </summary>
    public void RegisterCombKey(string keyName, int key1, int key2, int key3){
        if(_helper != null)
            _helper.CallStatic ("registerCombKey", keyName, key1, key2, key3);
    }

    public void SetSupportStickHatMode(bool flag){
        if (_helper != null)
            _helper.CallStatic ("setSupportStickHatMode", flag);
    }

    // Nibiru SDK将在N毫秒后让光标自动回到其初始位置
    // 如果值小于等于0，默认值是5000（5秒钟）
    public void SetAutoCursorDelayTime(long time){
        // The parameter is long, so the Java method is looked up with a long argument; an int
        // passed by a caller widens to long in C# before the call.
        if (_helper != null)
            _helper.CallStatic ("setAutoCursorDelayTime", time);
    }

    // 显示鼠标
	public void ShowCursor(bool show){
		// Logs the handle before the null check, so a missing Java class shows up as an empty
		// value after the equals signs.
		Debug.Log ("ShowCursor : NibiruHelper == " + _helper);
        if (_helper != null)
            _helper.CallStatic ("showCursor", show);
    }

    // 设置光标的大小，默认48X48大小
	public void SetCursorSize(int w, int h){
        if (_helper != null)
            _helper.CallStatic ("setCursorSize", w, h);
    }

    // 设置光标自动回复模块，是否自动返回到上一次离开鼠标活动模式触屏的屏幕位置。
    // yes ： 是    no : 否
    public void SetAutoCursorMode(bool yes){
        if (_helper != null)
            _helper.CallStatic ("setAutoCursorMode", yes);
    }

    // 设置一键隐藏鼠标的按键，在游戏中随时按此按键可以隐藏鼠标光标
    // keycode: 按键的keycode值，最长能输入到128号
    public void SetHideCursorKey(int keycode){
        if (_helper != null)
            _helper.CallStatic ("setHideCursorKey", keycode);
    }

    // 设置鼠标的位置偏移，默认的鼠标光标为左上角
    // x: x轴方向默认为0，可为正负数
    // y: y轴方向默认为0，可为正负数
    public void SetCursorPosOffset(int x, int y){
        if (_helper != null)
            _helper.CallStatic ("setCursorPosOffset", x, y);
    }

    // 设置光标的起始位置
    public void SetCursorOriginPosition(int x, int y){
        if (_helper != null)
            _helper.CallStatic ("setCursorOriginPosition", x, y);
    }

    // 重置光标位置
    public void ResetCursorOriginPosition(){
        if (_helper != null)
            _helper.CallStatic ("resetCursorOriginPosition");
    }

    // 设置光标是否在上次离开地点之外出现
    // isEnable:是否
    public void SetEnableCursorDisplayAtPrePos(bool isEnable){
        if (_helper != null)
            _helper.CallStatic ("setEnableCursorDisplayAtPrePos", isEnable);
    }

    // 获取当前鼠标位置的X值
    public int GetMouseX(){
        // Returns 0 when Java is unavailable, the same value as a cursor at x = 0.
        if (_helper != null)
            return _helper.CallStatic<int> ("getMouseX");
        return 0;
    }

    // 获取当前鼠标位置的Y值
    public int GetMouseY(){
        if (_helper != null)
            return _helper.CallStatic<int> ("getMouseY");
        return 0;
    }

    // 设置移动速度
    // stepPixel: 每次步进增量
    // intervalTime： 步进时间
    public void SetSensitivity(int stepPixel, int intervalTime){
        if (_helper != null)
            _helper.CallStatic ("setSensitivity", stepPixel, intervalTime);
    }

    // 设置可以通过which将默认的左右摇杆变为虚拟光标
    // mode: 当前支持的摇杆模式
    public void SetMouseStick(int mode){
        // Expects one of the MOUSE_STICK_MODE constants; no range check is made before the value
        // reaches Java.
        if (_helper != null)
            _helper.CallStatic ("setMouseStick", mode);
    }

	// 查询鼠标指针是否显示
	public bool IsCursorShow(){
        // False when Java is unavailable, so a missing SDK reads as a hidden cursor.
        if (_helper != null)
            return _helper.CallStatic<bool> ("isCursorShow");
        return false;
    }

    // 设置此Service是否是在手机屏幕上层显示的按键精灵WINDOW进程
    public void SetHostController(bool yes){
        if (_helper != null)
            _helper.CallStatic ("setHostController", yes);
    }

    // 以后的版本中设置开关控制管家的触屏按键的开启与功能
    public void SetStickSimService(bool yes){
        if (_helper != null)
            _helper.CallStatic ("setStickSimService", yes);
    }

    // 以后的版本中设置开关控制管家的按键精灵的开启与功能
    public void SetContinuesKeyService(bool yes){
        if (_helper != null)
            _helper.CallStatic ("setContinuesKeyService", yes);
    }


    // 设置按键，方向上的抬起或按下都是异步完成，需要一定的响应周期
    // yes：true打开，false关闭
    public void SetAutoKeyUpMode(bool yes){
        if (_helper != null)
            _helper.CallStatic ("setAutoKeyUpMode", yes);
    }

}
