// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNIHelper,
// AndroidJNI). There is no device: a Java class name resolves to the stand-in C# class of the same
// full name in this folder (namespace = Java package), and an unknown name throws as a missing
// class would. Every call is printed as "[android] class.method(arguments)"; a void call that the
// stand-in does not hold is only printed, a value-returning one that it lacks throws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal Type type;
		internal object target;

		internal AndroidJavaObject() { }
		internal AndroidJavaObject(object target) { this.target = target; type = target.GetType(); }

		public AndroidJavaObject(string className, params object[] args)
		{
			type = AndroidBridge.Resolve(className);
			target = Activator.CreateInstance(type, AndroidBridge.Unwrap(args));
		}

		public void CallStatic(string methodName, params object[] args) { AndroidBridge.Call(type, methodName, args, false); }
		public T CallStatic<T>(string methodName, params object[] args) { return (T)AndroidBridge.Call(type, methodName, args, true); }

		public T GetStatic<T>(string fieldName)
		{
			object value = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value) : (T)value;
		}

		public IntPtr GetRawObject() { return AndroidBridge.Handle(target); }
		public IntPtr GetRawClass() { return AndroidBridge.Handle(type); }
		/// <summary>
		/// Dispose does nothing in this stub, whereas Unity's releases the Java reference the
		/// object holds.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { type = AndroidBridge.Resolve(className); }
	}

	public struct jvalue
	{
		public IntPtr l;
	}

	public static class AndroidJNIHelper
	{
		public static bool debug;

		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			// The signature is ignored here and the method is found by name alone, unlike Unity,
			// which matches the JNI signature. A name with overloads makes Type.GetMethod throw
			// AmbiguousMatchException.
			return AndroidBridge.Handle(((Type)AndroidBridge.handles[javaClass]).GetMethod(methodName));
		}

		public static jvalue[] CreateJNIArgArray(object[] args)
		{
			return AndroidBridge.Unwrap(args).Select(a => new jvalue { l = AndroidBridge.Handle(a) }).ToArray();
		}
	}

	public static class AndroidJNI
	{
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			object[] values = args.Select(a => a.l == IntPtr.Zero ? null : AndroidBridge.handles[a.l]).ToArray();
			return AndroidBridge.Handle(((MethodInfo)AndroidBridge.handles[methodID]).Invoke(AndroidBridge.handles[obj], values));
		}
	}

	static class AndroidBridge
	{
		internal static readonly Dictionary<IntPtr, object> handles = new Dictionary<IntPtr, object>();

		internal static Type Resolve(string className)
		{
			Type type = typeof(AndroidBridge).Assembly.GetType(className);
			if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
			return type;
		}

		internal static object[] Unwrap(object[] args) { return args.Select(a => a is AndroidJavaObject o ? o.target : a).ToArray(); }

		internal static IntPtr Handle(object value)
		{
			if (value == null) return IntPtr.Zero;
			foreach (KeyValuePair<IntPtr, object> h in handles)
				if (ReferenceEquals(h.Value, value)) return h.Key;
			// Handles in this stub are counters starting at 1 and stay in the table for the rest
			// of the run; they are not JNI references.
			var handle = new IntPtr(handles.Count + 1);
			handles[handle] = value;
			return handle;
		}

		internal static object Call(Type type, string name, object[] args, bool returnsValue)
		{
			object[] values = Unwrap(args);
			MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => x.Name == name && Fits(x.GetParameters(), values));
			string line = "[android] " + type.FullName + "." + name + "(" + string.Join(", ", values.Select(Format)) + ")";
			if (m == null && returnsValue) throw new Exception("java.lang.NoSuchMethodError: " + line);
			if (!returnsValue) Console.WriteLine(line);
			if (m == null) return null;
			try
			{
				object result = m.Invoke(null, values);
				if (returnsValue) Console.WriteLine(line + " -> " + Format(result));
				return result;
			}
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		static bool Fits(ParameterInfo[] parameters, object[] values)
		{
			return parameters.Length == values.Length && parameters.Zip(values, (p, v) => v == null || p.ParameterType.IsInstanceOfType(v)).All(ok => ok);
		}

		static string Format(object value)
		{
			if (value == null) return "null";
			if (value is bool b) return b ? "true" : "false";
			if (value is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
			if (value is IEnumerable list && !(value is string)) return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
			return value.ToString();
		}
	}
}
