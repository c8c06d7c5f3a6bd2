/*
 * Forwards analytics calls from Unity to a static Java helper class through a lazily built
 * singleton. The constructor makes sure the NibiruListener component exists and is enabled, then
 * loads the Java class. If the load fails, the handle stays null and every method becomes a no-op.
 * Event calls (onEvent, onEventBegin, onEventEnd, onKVEventBegin and onKVEventEnd) fetch Unity's
 * current activity and pass it as the first Java argument, while page, level, player, payment and
 * profile calls pass only their own arguments. Methods that take a dictionary copy it into a new
 * Java HashMap of strings before calling.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public sealed class UMengHelper{
    /// <summary>
    /// Null whenever the Java class could not be loaded; every method checks it first.
    /// </summary>
    AndroidJavaClass _helper = null;

    #region instance
    UMengHelper()
    {
        try{
            // Creates or re-enables the NibiruListener object; this happens before, and regardless
            // of, the Java class loaded next.
            NibiruListener.Instance.enabled = true;
            _helper = new AndroidJavaClass("com.h.a.z.u.umeng.UMengHelper");
            Debug.Log("UMengHelper : " + _helper);
        }catch(Exception exp){
            // Only the stack trace is logged; clearing the handle makes every method skip its Java
            // call.
            Debug.LogWarning(exp.StackTrace);
            _helper = null;
        }
    }

    static UMengHelper _instance = null;

    public static UMengHelper Instance { 
        get{
            // Built once; a failed load is never retried because the instance is kept with a null
            // handle.
            if(_instance == null)
                _instance = new UMengHelper();
            
            return _instance;
        }
    }
    #endregion

	/**
	*
	*【概述】页面时长
	*友盟引入了页面时长，这是一个非常重要的数据要素，它可以用来统计应用每一次启动之间的时间间隔，实时查看应用用户的即时留存情况；
	*同时，时长是衡量应用质量的一个非常重要的指标，我们可以通过时长定义来统计用户在每个页面停留的时间，从而了解应用黏性，找出用户
	*最感兴趣的内容。所以对于应用开发者来说，集成页面时长统计显得非常重要。
	*
	*页面是一个相对的概念。开发者根据应用场合不同，可以对不同的事件边界进行统计。当开发者在计算机客户端或手机应用上统计时，页面
	*就是一个独立的窗口界面，所以所谓的页面时长，就是窗口有效停留时间。当开发者在门店应用统计时，真实的场景场合有可能是用户在某
	*一个门店停留区间，应用开发者可以根据自己的页面定义，对每一个门店的页面停留进行捕获。
	*页面时长统计，可以帮助开发者了解用户在您的应用内各个页面的驻留时长。
	*
	*【原理】页面时长统计的原理
	*页面时长实际上是一个时间段，等价于统计用户进入一个页面到离开这个页面的间隔时长。所以在页面时长统计时，需要在需要统计的页面截
	*取两个事件，一个是页面激活事件，一个是页面释放事件。其中激活事件表示页面开始，释放事件表示页面结束，两者之间的时间间隔就是页
	*面停留的时间，也就是页面时长。SDK会自动统计应用启动时间，开发者只要通过SDK提供的API接口传入页面开始和页面结束两个事件即可。
	*
	**/
	public void onPageEnd(string pageName){
		// Takes only the page name, with no activity argument, unlike the event methods further
		// down.
		if (_helper != null)
			_helper.CallStatic ("onPageEnd", pageName);
	}

	public void onPageStart(string pageName){
		if (_helper != null)
			_helper.CallStatic ("onPageStart", pageName);
	}

	/**
	*
	*【概述】自定义事件
	*友盟从4.0版本开始，在移动统计分析功能基础上，增加了自定义事件的统计功能，利用该功能，开发者可以通过用户的一个操作、用户行为或者
	*用户自定义的事件，将其转化为计数事件和ID事件两类自定义事件，例如将按钮点击、用户注册、支付、用户分享等用户行为定义为自定义事件，
	*统计用户的行为信息，第一时间了解用户对产品的真实反馈。所有自定义事件的个数没有上限，用户可以根据产品的需求自己定义将哪些用户行
	*为作为自定义事件，一切操作将在开发者自己定义的控制当中。
	*自定义事件大体有两种类型：一类是没有数值的自定义事件，我们简称  ID  事件（或者叫 kID 事件）；另外一类是带数值计数的事件，简称为带数值自定义事件（或者叫 kEventExtValue 事件）。
	*对于  ID  事件的使用，SDK给出了一个方法，传入对应的事件ID字符串即可。原生接口的第一个参数：上下文信息，第二个参数：事件ID，与自定义事件元数据中ID一致
	*
	*统计先关字段字段
	*事件ID是用户在创建自定义事件元数据时设定的，它是自定义事件的唯一标识，将会作为umeng_event_config.xml文件中的索引. 参数ID就是自定义事件元数据中的ID
	*
	*【原理】事件统计原理
	*自定义事件的统计通路：应用开发者在使用统计SDK的onEvent方法进行自定义的事件统计时，传入的参数event是一个标识号，这个标识好和
	*umeng_event_config.xml中定义的自定义事件编号相对应，SDK在统计自定义事件时通过检查umeng_event_config.xml文件，确认这个自定义
	*事件编号是否已经定义，如果没有定义那么就不进行统计，统计的结果最终上传到自定义事件的平台中，可以通过友盟应用后台进行查看，形成
	*分析报表。在进行自定义事件统计之前，需要应用开发者根据业务需求定义umeng_event_config.xml文件，事件被定义后SDK才会进行统计，
	*否则统计SDK将不会进行任何的数据采集服务。
	*
	*
	*最佳实践：利用事件变量统计，给事件添加细节描述，分析具体细分数据；于是引入了类似带参事件的统计概念。
	*这里提供带参数事件给开发者进行自定义统计，参数是可以随意配置，一个事件可以有多个属性来描述，比如：统计玩家游戏通关事件，那么可以带上玩家的ID、玩家等级、类型等等参数。
	*分析结果为累加计数,注意不要重复调用
	*
	**/

	public void onEventBegin(string eventId){
        // Each call fetches the current activity afresh, and the using blocks release both JNI
        // references after the Java call returns.
        if (_helper != null)
        {
            using (var player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                using (var ctx = player.GetStatic<AndroidJavaObject> ("currentActivity")) {
                    _helper.CallStatic ("onEventBegin", ctx, eventId);
                }
            }
        }
	}

	/// <summary>
	/// Adding the label changes the argument count and so which Java overload of onEventBegin is
	/// looked up.
	/// </summary>
	public void onEventBegin(string eventId, string label){
        if (_helper != null)
        {
            using (var player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                using (var ctx = player.GetStatic<AndroidJavaObject> ("currentActivity")) {
                    _helper.CallStatic ("onEventBegin", ctx, eventId, label);
                }
            }
        }
	}

	public void onEventEnd(string eventId){
        if (_helper != null)
        {
            using (var player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                using (var ctx = player.GetStatic<AndroidJavaObject> ("currentActivity")) {
                    _helper.CallStatic ("onEventEnd", ctx, eventId);
                }
            }
        }
	}

	public void onEventEnd(string eventId, string label){
        if (_helper != null)
        {
            using (var player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                using (var ctx = player.GetStatic<AndroidJavaObject> ("currentActivity")) {
                    _helper.CallStatic ("onEventEnd", ctx, eventId, label);
                }
            }
        }
	}
	

	public void onEvent(string eventId){
        if (_helper != null)
        {
            using (var player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                using (var ctx = player.GetStatic<AndroidJavaObject> ("currentActivity")) {
                    
                    _helper.CallStatic ("onEvent", ctx, eventId);
                }
            }
        }
	}

	/// <summary>
	/// Copies the dictionary into a new java.util.HashMap. The put method ID is looked up once,
	/// then each pair becomes two Java strings inserted through a raw JNI call. An empty dictionary
	/// still sends an empty map, and a null dictionary throws in the foreach before any Java call.
	/// </summary>
	public void onEvent(string eventId, Dictionary<string, string> map){
        if (_helper != null)
        {
            using (var player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                using (var ctx = player.GetStatic<AndroidJavaObject> ("currentActivity")) {
                    using (var mapObj = new AndroidJavaObject("java.util.HashMap")) {
                        IntPtr method_Put = AndroidJNIHelper.GetMethodID(mapObj.GetRawClass(), "put",
                            "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");

                        // One argument array is reused for every entry; CreateJNIArgArray converts
                        // its current contents on each call.
                        object [] args = new object[2];
                        foreach (KeyValuePair<string, string> kvp in map)
                        {
                            // Disposing the key and value wrappers after put drops only the C#
                            // side references; the Java map keeps its own references to the
                            // strings.
                            using (var keyObj = new AndroidJavaObject("java.lang.String", kvp.Key)) {
                                using (var valObj = new AndroidJavaObject("java.lang.String", kvp.Value)) {
                                    args [0] = keyObj;
                                    args [1] = valObj;
                                    AndroidJNI.CallObjectMethod(mapObj.GetRawObject(),
                                    method_Put, AndroidJNIHelper.CreateJNIArgArray(args));
                                }
                            }

                        }

                        // The map is still alive here; it is disposed only when its using block
                        // ends, after the Java call.
                        _helper.CallStatic ("onEvent", ctx, eventId, mapObj);
                    }
                }
            }
        }
	}

	/// <summary>
	/// Same conversion as the two-argument map overload, with value passed as the last Java
	/// argument.
	/// </summary>
	public void onEvent(string eventId, Dictionary<string, string> map, int value){
        if (_helper != null)
        {
            using (var player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                using (var ctx = player.GetStatic<AndroidJavaObject> ("currentActivity")) {
                    using (var mapObj = new AndroidJavaObject("java.util.HashMap")) {
                        IntPtr method_Put = AndroidJNIHelper.GetMethodID(mapObj.GetRawClass(), "put",
                            "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
                        
                        object [] args = new object[2];
                        foreach (KeyValuePair<string, string> kvp in map)
                        {
                            using (var keyObj = new AndroidJavaObject("java.lang.String", kvp.Key)) {
                                using (var valObj = new AndroidJavaObject("java.lang.String", kvp.Value)) {
                                    args [0] = keyObj;
                                    args [1] = valObj;
                                    AndroidJNI.CallObjectMethod(mapObj.GetRawObject(),
                                        method_Put, AndroidJNIHelper.CreateJNIArgArray(args));
                                }
                            }
                            
                        }
                        
                        _helper.CallStatic ("onEvent", ctx, eventId, mapObj, value);
                    }
                }
            }
        }
	}

	/// <summary>
	/// Overload resolution picks by the second argument's type: a string binds here, a Dictionary
	/// binds to the map versions above.
	/// </summary>
	public void onEvent(string eventId, string label){
        if (_helper != null)
        {
            using (var player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                using (var ctx = player.GetStatic<AndroidJavaObject> ("currentActivity")) {
                    _helper.CallStatic ("onEvent", ctx, eventId, label);
                }
            }
        }
	}



	/**
	*
	*
	*【概述】
	*自定义事件功能中，有计数和带参事件这两类自定义事件，两者都是无时长数据。
	*若需要在统计自定义事件的次数和属性的基础上，再统计一个用户从点击开始，到登录具体某个页面的时长信息，自定义时长事件（Begin-End）则正是为此而生。
	*
	*【使用场景】
	*进入及启动页面 （Begin-End 示例场景）
	*页面加载的时间属性是一个应用的体验在用户端的重要体现，自定义时长事件可以用到统计一个应用的各个页面的进入等属性。
	*条件描述：用户点击进入页面前为事件开始，UI加载完毕进入页面为事件结束。期间的事件历时属性及其他相关属性一并统计。
	*
	*【功能变更】
	*在版本 4.0.3 之前的 SDK 中，Begin-End 自定义时长事件只提供了无参数的对接模式
	*4.0.3 及以后版本的 SDK，自定义时长事件进行了功能扩充，可以支持参数的对接模式。
	*
	*
	*无参数模式：时长事件开始调用 onEventBegin，结束调用 onEventEnd
	*
	*带属性的模式：时长事件开始调用 onKVEventBegin，结束调用 onKVEventEnd
	*
	*额外参数：
	*时长事件的历史时间属性 string key "du"
	*每个属性的字符长度不能超过256个字符，否则代码抛出异常
	*每个自定义事件最多可以20个
	*
	*
	**/
	public void onKVEventBegin(string eventId, Dictionary<string, string> map, int value){
		// Same HashMap conversion as onEvent; value is passed as the fourth Java argument of
		// onKVEventBegin.
		if (_helper != null)
		{
			using (var player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (var ctx = player.GetStatic<AndroidJavaObject> ("currentActivity")) {
					using (var mapObj = new AndroidJavaObject("java.util.HashMap")) {
						IntPtr method_Put = AndroidJNIHelper.GetMethodID(mapObj.GetRawClass(), "put",
							"(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");

						object [] args = new object[2];
						foreach (KeyValuePair<string, string> kvp in map)
						{
							using (var keyObj = new AndroidJavaObject("java.lang.String", kvp.Key)) {
								using (var valObj = new AndroidJavaObject("java.lang.String", kvp.Value)) {
									args [0] = keyObj;
									args [1] = valObj;
									AndroidJNI.CallObjectMethod(mapObj.GetRawObject(),
										method_Put, AndroidJNIHelper.CreateJNIArgArray(args));
								}
							}

						}

						_helper.CallStatic ("onKVEventBegin", ctx, eventId, mapObj, value);
					}
				}
			}
		}
	}

	/// <summary>
	/// The end call takes a label string rather than the map used at begin.
	/// </summary>
	public void onKVEventEnd(string eventId, string label){
        if (_helper != null)
        {
            using (var player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                using (var ctx = player.GetStatic<AndroidJavaObject> ("currentActivity")) {
                    _helper.CallStatic ("onKVEventEnd", ctx, eventId, label);
                }
            }
        }
	}


	public void onKillProcess(){
        if (_helper != null)
        {
            using (var player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                using (var ctx = player.GetStatic<AndroidJavaObject> ("currentActivity")) {
                    _helper.CallStatic ("onKillProcess");
                }
            }
        }
	}

	/**
	*
	*设置玩家自身等级。此方法用于为游戏玩家设置自身等级。此方法主要集中在游戏的应用场景，并会将此等级信息作为额外字段在错误分析功能的相关页面中提供查看
	*
	**/
	public void setPlayerLevel(string level){
        if (_helper != null)
            _helper.CallStatic ("setPlayerLevel", level);
	}
    /// <summary>
    /// All four values go to Java unchanged; age and gender are plain ints with no range check
    /// here.
    /// </summary>
    public void setPlayerInfo(string id, int age, int gender, string source){
        if (_helper != null)
            _helper.CallStatic ("setPlayerInfo", id, age, gender, source);
    }
	/**
	*
	*【概述】游戏场景分析
	* 
	*开发者可以为游戏玩家每一次玩游戏（以begin和end划分）设置一个场景，游戏友盟平台可以统计每一种游戏场景的持续时间（毫秒单位），
	*游戏次数和失败次数，并可以通过 【游戏虚拟币】数据分析 服务掌握 游戏币使用情况。
	*不同开发者在使用统计做游戏场景统计的时候，因为对于场景的定义不一致，有可能会有场景重叠的时候，
	*这个取决于开发者在调用Level开始和完成的时间，在本场景的包含的时候，请严格参照开发者调用的时间点进行统计，而不是时间段。
	*
	**/
	public void startLevel(string level){
		// startLevel, failLevel and finishLevel send only the level string, so the same text is
		// what ties a start to the call that closes it.
		if (_helper != null)
			_helper.CallStatic ("startLevel", level);
	}

	public void failLevel(string level){
		if (_helper != null)
			_helper.CallStatic ("failLevel", level);
	}

	public void finishLevel(string level){
		if (_helper != null)
			_helper.CallStatic ("finishLevel", level);
	}

	/**
	*
	*【概述】游戏货币分析
	*游戏货币的计算包含 充值、消费、奖励、游戏投入等。
	*
	*充值：
	*获取充值的虚拟币，批量对账完成时调用或每次充值成功时调用开发者选择一种统计方式，不可两种同时使用，否则，数据将不正确。
	*二种方式介绍如下: a. 用虚拟币来统计收入：pay(billingId, coin)，billingId为订单编号，coin为虚拟币数量。
	*b. 用现金来统计收入：pay(money, coin, source)，money为现金额。
	*
	*消费:
	*对于游戏付费统计，请在购买虚拟物品时调用此接口，记录玩家使用虚拟币购买物品的行为。
	*游戏开发者可以通过查看友盟游戏【游戏虚拟币】数据统计，查看用户购买虚拟物品的行为。
	*【现金购买】pay(money, item, number, price, source)
	*【虚拟币购买】buy(item, number, price)
	*
	*【奖励】对于游戏奖励统计，当系统奖励用户虚拟币后，请调用此接口，记录玩家因获得虚拟币而获得的虚拟物品的行为。
	*游戏开发者可以通过查看【游戏虚拟币】数据统计，查看用户获取虚拟物品的行为。
	*友盟提供了多种奖励场景：
	*【系统赠送虚拟币上报】   bonus(coin, trigger)
	*【游戏中获得道具上报】   bonus(item, num, price, trigger)
	*
	*【使用】对于游戏消耗统计，当游戏玩家消费虚拟物品后，请调用此接口，记录玩家消费虚拟物品的行为。
	*游戏开发者可以通过查看【游戏虚拟币】数据统计，查看用户消耗虚拟物品的行为
	*友盟提供了使用道具相关的统计：   use(item, number, price)
	*
	*
	*参数说明:
	*source: 支付渠道，用代码表示
	*
	**/

	public void pay(int billingId, double coin){
		// C# overload resolution decides which Java pay runs: pay(5, 10.0) binds here as billing
		// id 5 with 10 coins, while pay(5, 10.0, 2) binds to the money overload because 5 widens
		// to double.
		if (_helper != null)
			_helper.CallStatic ("pay", billingId, coin);
	}

	public void pay(double money, double coin, int source){
		if (_helper != null)
			_helper.CallStatic ("pay", money, coin, source);
	}

	/// <summary>
	/// Here the int first parameter is a billing id; in the next overload the double is money, and
	/// the C# parameter types fix the Java signature looked up.
	/// </summary>
	public void pay(int billingId, string item, int number, double price){
		if (_helper != null)
			_helper.CallStatic ("pay", billingId, item, number, price);
	}

	public void pay(double money, string item, int number, double price, int source){
		if (_helper != null)
			_helper.CallStatic ("pay", money, item, number, price, source);
	}

	/// <summary>
	/// buy, use and bonus pass their arguments straight through, with price as a double in each.
	/// </summary>
	public void buy(string item, int number, double price){
		if (_helper != null)
			_helper.CallStatic ("buy", item, number, price);
	}

	public void use(string item, int number, double price){
		if (_helper != null)
			_helper.CallStatic ("use", item, number, price);
	}

	/// <summary>
	/// The two bonus overloads differ in count and first type: a double coin amount with a trigger,
	/// or a string item with count, price and trigger.
	/// </summary>
	public void bonus(double coin, int trigger){
		if (_helper != null)
			_helper.CallStatic ("bonus", coin, trigger);
	}

	public void bonus(string item, int num, double price, int trigger){
		if (_helper != null)
			_helper.CallStatic ("bonus", item, num, price, trigger);
	}

	/**
	*
	*【概述】用户属性值统计
	*统计app每个用户的属性值信息,如玩家ID,性别，年龄,注册信息和渠道等,对app用户按属性进行分群分析 
	*
	*onProfileSignIn，统计账号ID，
	*当统计组件把ID上传到友盟服务器后，在社区访问量分析报表中’新版用户属性’，模块会有对应的统计，包客相应的数字报表
	*和地域分布报表。
	*
	*onProfileSignOff，当用户退出当前账号，用此函数，告诉友盟统计服务器，开发者当前用户退出账号了
	*
	**/
	public void onProfileSignIn(string login){
		// Sends the login string as given; onProfileSignOff below takes no arguments.
		if (_helper != null)
			_helper.CallStatic ("onProfileSignIn", login);
	}

	public void onProfileSignOff(){
		if (_helper != null)
			_helper.CallStatic ("onProfileSignOff");
	}
}
