// Stand-ins for the other Java classes the bridge reaches: the UMeng analytics helper (an empty
// class, so every call is only printed), the Nibiru gamepad helper (no pad is connected, so axes
// are 0; the cursor's shown state and origin are remembered), and java.util.HashMap and
// java.lang.String as far as UMengHelper builds its maps with them.
using System.Collections.Generic;
using System.Linq;

namespace com.h.a.z.u.umeng
{
	public static class UMengHelper { }
}

namespace com.h.a.z.u.nibiru
{
	public static class NibiruHelper4Unity
	{
		static bool cursorShown;
		static int originX, originY;

		public static float getStickAxis(int player, int axis) { return 0f; }
		public static double getAccAxis(int player, int axis) { return 0; }
		public static double getGyroAxis(int player, int axis) { return 0; }
		public static void showCursor(bool show) { cursorShown = show; }
		public static bool isCursorShow() { return cursorShown; }

		public static void setCursorOriginPosition(int x, int y)
		{
			originX = x;
			originY = y;
		}

		public static int getMouseX() { return originX; }
		public static int getMouseY() { return originY; }
	}
}

namespace java.util
{
	public class HashMap
	{
		readonly Dictionary<object, object> map = new Dictionary<object, object>();

		public object put(object key, object value)
		{
			map.TryGetValue(key, out object old);
			map[key] = value;
			return old;
		}

		public override string ToString() { return "{" + string.Join(", ", map.Select(p => p.Key + "=" + p.Value)) + "}"; }
	}
}

namespace java.lang
{
	public class String
	{
		readonly string value;
		public String(string value) { this.value = value; }
		public override bool Equals(object o) { return o is String s && s.value == value; }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value; }
	}
}
