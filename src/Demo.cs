/*
 * Runs a debug screen for the Facade plugin wrapper. OnGUI draws one button per entry in titles,
 * in two columns, and passes the pressed button's index to doAction, which makes one Facade call
 * for ads, locale info, billing, sign-in, scores, achievements, sharing and more. The order of
 * titles must match the case numbers in doAction. The payment and free-gold handlers are attached
 * to FacadeListener's static events only when their button is pressed, and they report results
 * through print and a Facade toast.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Demo : MonoBehaviour
{

    private static Action<string> dy;



    /// <summary>
    /// Attached to OnPaymentSuccessEvent by doAction case 10. The billingId switch has only empty
    /// cases, so every id ends in the same log line and toast.
    /// </summary>
    private void OnPaymentSuccess(int billingId, string data)
    {
        switch (billingId)
        {
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
        }
        print("On billing success : " + billingId);
        Facade.Instance.Toast("Do billing success from Unity : " + billingId, true);
    }

    private void OnPaymentCancel(int billingId, string data)
    {
        print("On billing cancel : " + billingId);
        Facade.Instance.Toast("Do billing canceled from Unity : " + billingId, true);
    }

    private void OnPaymentFailure(int billingId, string data)
    {
        print("On billing failure : " + billingId);
        Facade.Instance.Toast("Do billing failed from Unity : " + billingId, true);
    }

    private void OnPaymentTimesout(int billingId, string data)
    {
        print("On billing timeout : " + billingId);
        Facade.Instance.Toast("Do billing timeout from Unity : " + billingId, true);
    }

    /// <summary>
    /// The case numbers are positions in titles, so inserting a title shifts every later action
    /// onto a different label. An index outside 0 to 25 matches no case and does nothing.
    /// </summary>
    private void doAction(int id)
    {
        switch (id)
        {
            case 0:
                Facade.Instance.ShowInterstitial(AD_POS.GAME_START);
                break;
            case 1:
                Facade.Instance.ShowInterstitial(AD_POS.GAME_PAUSE);
                break;
            case 2:
                Facade.Instance.ShowInterstitial(AD_POS.GAME_PASSLEVEL);
                break;
            case 3:
                Facade.Instance.ShowInterstitial(AD_POS.GAME_CUSTOM);
                break;
            case 4:
                Facade.Instance.ShowBanner(BANNER_SIZE.SIZE_SMART_BANNER, AD_POS.MIDDLE_BOTTOM);
                break;
            case 5:
                Facade.Instance.CloseBanner();
                break;
            case 6:
                Facade.Instance.ShowAd(AD_MODE.INTERSTITIAL, AD_POS.GAME_EXIT);
                break;
            case 7:
                Facade.Instance.Toast(Facade.Instance.GetLangCode(), true);
                break;
            case 8:
                Facade.Instance.Toast(Facade.Instance.GetCountryCode(), true);
                break;
            case 9:
                Facade.Instance.Toast(Facade.Instance.GetUniqueIdentifier(), true);
                break;
            case 10:
                // Removing a delegate that is not attached is a no-op for a C# event, so this is
                // also fine on the first press. The handlers are in place before DoBilling(0)
                // starts the purchase.
                FacadeListener.OnPaymentSuccessEvent -= OnPaymentSuccess; //prevent duplicate subscription
                FacadeListener.OnPaymentSuccessEvent += OnPaymentSuccess;
                FacadeListener.OnPaymentCancelEvent -= OnPaymentCancel; //prevent duplicate subscription
                FacadeListener.OnPaymentCancelEvent += OnPaymentCancel;
                FacadeListener.OnPaymentFailureEvent -= OnPaymentFailure; //prevent duplicate subscription
                FacadeListener.OnPaymentFailureEvent += OnPaymentFailure;
                FacadeListener.OnPaymentTimesOutEvent -= OnPaymentTimesout; //prevent duplicate subscription
                FacadeListener.OnPaymentTimesOutEvent += OnPaymentTimesout;
                Facade.Instance.DoBilling(0);
                break;
            case 11:
                // Signing out first means a press while already signed in still begins a fresh
                // sign-in.
                Facade.Instance.SignOut(null, null);
                Facade.Instance.SignIn(null, null);
                break;
            case 12:
                Facade.Instance.ShowAllLeaderBoards();
                break;
            case 13:
                Facade.Instance.ShowAchievements();
                break;
            case 14:
                // The integer overload of Random.Range excludes its maximum, so the score falls
                // between 10000 and 99999 and is then widened to long for SubmitScore.
                long score = UnityEngine.Random.Range(10000, 100000);
                Facade.Instance.SubmitScore("CgkI_fj1-OsQEAIQCg", score);
                Facade.Instance.Toast("Submit score : " + score, true);
                break;
            case 15:
                // The callback gets the achievements as a JSON string, which is shown unparsed in
                // a toast.
                Facade.Instance.LoadAchievements(delegate(string json)
                {
                    Facade.Instance.Toast(json, true);

                });
                break;
            case 16:
                Facade.Instance.UnlockAchievement("CgkI_fj1-OsQEAIQAA");
                break;
            case 17:
                Facade.Instance.RevealAchievement("CgkI_fj1-OsQEAIQAA");
                break;
            case 18:
                Facade.Instance.IncrementAchievement("CgkI_fj1-OsQEAIQAA", 1);
                break;
            case 19:
                Facade.Instance.ShowMoreGame(true);
                break;
            case 20:
                Facade.Instance.ShowFreeCoin();
                break;
            case 21:
                // Same remove-then-add pattern, so GetFreeCoin is attached once before OnResume
                // runs its check.
                FacadeListener.GetFreeGoldSuccessEvent -= GetFreeCoin;
                FacadeListener.GetFreeGoldSuccessEvent += GetFreeCoin;
                Facade.Instance.OnResume(); //force process to check free เงิน
                break;
            case 22:
                Facade.Instance.Share(false);
                break;
            case 23:
                Facade.Instance.Share(true);
                break;
            case 24:
                Facade.Instance.Boost();
                break;
            case 25:
                testIvyCloud();
                break;
        }
    }

    private void testIvyCloud()
    {
        
    }

    /// <summary>
    /// An entry's position is the id that doAction receives, and Length sets how many buttons OnGUI
    /// draws.
    /// </summary>
    private string[] titles = new string[]
    {
        "Start AD",
        "Pause AD",
        "PassLevel AD",
        "Custom AD",
        "Banner AD",
        "Close Banner AD",
        "Exit AD",
        "Get LangCode",
        "Get CountryCode",
        "Get Unique ID",
        "Do Billing",
        "Login Google",
        "Goolge Rank",
        "Google Achievement",
        "Google Submit Score",
        "Get Google Achievements",
        "Unlocd Google Achievement",
        "Check Google Achievement",
        "Incr Google Achievement",
        "Show MoreGame",
        "Show FreeCoin",
        "Get FreeCoin",
        "Share",
        "Share for capture",
        "Boost Memory",
        "Test IvyCloud"
    };

    private void GetFreeCoin(int gold)
    {
        Facade.Instance.Toast("You have got $" + gold + ".", true);
    }

    /// <summary>
    /// Facade is initialised in Awake, before the first OnGUI pass, so no button can reach it
    /// uninitialised.
    /// </summary>
    private void Awake()
    {
        Facade.Instance.Init();
    }

    /// <summary>
    /// Escape or Home pressed this frame hands quitting over to Facade.OnQuit.
    /// </summary>
    private void Update()
    {
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape) || UnityEngine.Input.GetKeyDown(KeyCode.Home))
        {
            Facade.Instance.OnQuit();
        }
    }

    /// <summary>
    /// OnGUI can run several times per frame, but GUI.Button returns true only for the click event,
    /// so doAction runs once per click.
    /// </summary>
    private void OnGUI()
    {
        float btnWidth = Screen.width * 0.46f;
        float btnHeight = Screen.height * 0.06f;
        float x = 0.0f;
        float y = 0.0f;
        for (int index = 0; index < titles.Length; index++)
        {
            // Buttons are laid out in pairs, one pair per row. For a 1080x1920 screen each button
            // is 496.8 by 115.2. Index 5 lands in row 3 at y = 10 + 2 * 117.2 = 244.4, and being
            // odd it goes in the right column at x = 1080 - 496.8 - 5 = 578.2.
            int rowIndex = index / 2 + 1;
            y = 10f + (rowIndex - 1) * (btnHeight + 2f);
            if (index % 2 == 0)
            {
                x = 5f;
            }
            else
            {
                x = Screen.width - btnWidth - 5f;
            }
            if (GUI.Button(new Rect(x, y, btnWidth, btnHeight), titles[index]))
            {
                doAction(index);
            }
        }
    }
}
