/*
 * Plain enumerations for ad position, ad mode, banner size, error code and language. Every
 * member's int value is set explicitly except in LANG_CODE, so a cast gives a fixed number.
 */
#region Define AD_POS
public enum AD_POS {
    /// <summary>
    /// Values 1 to 9 form a three-by-three grid read row by row: for value v, row is (v-1)/3 and
    /// column (v-1)%3, so RIGHT_MIDDLE = 6 gives row 1, column 2.
    /// </summary>
    LEFT_TOP = 1,
    MIDDLE_TOP = 2,
    RIGHT_TOP = 3,
    LEFT_MIDDLE = 4,
    MIDDLE_MIDDLE = 5,
    RIGHT_MIDDLE = 6,
    LEFT_BOTTOM = 7,
    MIDDLE_BOTTOM = 8,
    RIGHT_BOTTOM = 9,
    /// <summary>
    /// Game-moment values start at 100, apart from the screen grid.
    /// </summary>
    GAME_START = 100,
    GAME_PAUSE = 101,
    GAME_PASSLEVEL = 102,
    GAME_CUSTOM = 103,
    GAME_EXIT = 104
};
#endregion

#region Define AD_MODE
public enum AD_MODE{
	BANNER = 1,
    INTERSTITIAL = 2,
}
#endregion

#region Define BANNER_SIZE
public enum BANNER_SIZE {
    SIZE_AUTO = 0,
    SIZE_BANNER = 1,
    SIZE_FULL_BANNER = 2,
    SIZE_LARGE_BANNER = 3,
    SIZE_LEADERBOARD = 4,
    SIZE_MEDIUM_RECTANGLE = 5,
    SIZE_SMART_BANNER = 6,
    SIZE_WIDE_SKYSCRAPER = 7,
}
#endregion


#region Define ERROR_CODE
public enum ERROR_CODE {
    ERROR_NETWORK_INVALID = 0x2711,
    ERROR_NETWORK_ERROR = 0x2712,
    ERROR_CONTENT_INVALID = 0x2713,
    ERROR_NOT_LOGIN = 0x2714
};
#endregion

#region Define LANG_CODE
public enum LANG_CODE {
    /// <summary>
    /// No explicit values, so en is 0 and ar is 11; inserting a member shifts every later number.
    /// </summary>
    en, zh_CN, zh_TW, ko, ja, fr, de, ru, it, es, pt, ar,
};
#endregion
