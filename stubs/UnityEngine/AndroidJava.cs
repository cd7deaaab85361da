// Stand-in for Unity's Android bridge: AndroidJavaObject/AndroidJavaClass call the Java-side stand-ins (stubs/Android) by reflection.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject
	{
		protected Type type;
		protected object instance;

		/// <summary>A new instance of the class named in Java ('$' marks a nested class).</summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			type = FindClass(className);
			object[] a = Unwrap(args);
			foreach (ConstructorInfo c in type.GetConstructors())
			{
				if (Matches(c.GetParameters(), a))
				{
					instance = Invoke(c, null, c.GetParameters(), a);
					return;
				}
			}
			// Unity reports these Java errors as AndroidJavaException; this stub throws a plain
			// Exception whose message only imitates the Java error.
			throw new Exception("java.lang.NoSuchMethodError: no constructor of " + className + " for " + a.Length + " arguments");
		}

		protected AndroidJavaObject(Type type, object instance)
		{
			this.type = type;
			this.instance = instance;
		}

		public void Call(string methodName, params object[] args)
		{
			CallMethod(instance, methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return ToResult<T>(CallMethod(instance, methodName, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			CallMethod(null, methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return ToResult<T>(CallMethod(null, methodName, args));
		}

		/// <summary>A static field or property.</summary>
		public T GetStatic<T>(string fieldName)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
			FieldInfo f = type.GetField(fieldName, flags);
			if (f != null)
				return ToResult<T>(f.GetValue(null));
			PropertyInfo p = type.GetProperty(fieldName, flags);
			if (p != null)
				return ToResult<T>(p.GetValue(null));
			throw new Exception("java.lang.NoSuchFieldError: no static field " + fieldName + " in " + type.FullName);
		}

		protected static Type FindClass(string className)
		{
			// Java class names resolve only to C# types of this assembly, where Unity finds the
			// class in the Java VM.
			Type t = typeof(AndroidJavaObject).Assembly.GetType(className.Replace('$', '+'));
			if (t == null)
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			return t;
		}

		protected object CallMethod(object target, string methodName, object[] args)
		{
			object[] a = Unwrap(args);
			BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
			foreach (MethodInfo m in type.GetMethods(flags))
			{
				if (m.Name == methodName && Matches(m.GetParameters(), a))
					return Invoke(m, target, m.GetParameters(), a);
			}
			throw new Exception("java.lang.NoSuchMethodError: no method " + methodName + " for " + a.Length + " arguments in " + type.FullName);
		}

		/// <summary>AndroidJavaObject arguments stand for the object they wrap; everything else goes as it is.</summary>
		protected static object[] Unwrap(object[] args)
		{
			if (args == null)
				return new object[0];
			object[] a = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				AndroidJavaObject o = args[i] as AndroidJavaObject;
				a[i] = o != null ? o.instance : args[i];
			}
			return a;
		}

		internal static bool Matches(ParameterInfo[] ps, object[] args)
		{
			if (ps.Length != args.Length)
				return false;
			for (int i = 0; i < ps.Length; i++)
			{
				Type p = ps[i].ParameterType;
				object a = args[i];
				if (a == null ? p.IsValueType : !(p.IsInstanceOfType(a) || p == typeof(AndroidJavaObject) || (p.IsPrimitive && a.GetType().IsPrimitive)))
					return false;
			}
			return true;
		}

		/// <summary>Converts primitives to the parameter's type, wraps a Java object for an AndroidJavaObject parameter, and rethrows the callee's own exception.</summary>
		internal static object Invoke(MethodBase m, object target, ParameterInfo[] ps, object[] args)
		{
			object[] a = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				Type p = ps[i].ParameterType;
				if (args[i] == null || p.IsInstanceOfType(args[i]))
					a[i] = args[i];
				else if (p == typeof(AndroidJavaObject))
					a[i] = new AndroidJavaObject(args[i].GetType(), args[i]);
				else
					a[i] = Convert.ChangeType(args[i], p);
			}
			try
			{
				ConstructorInfo c = m as ConstructorInfo;
				return c != null ? c.Invoke(a) : m.Invoke(target, a);
			}
			catch (TargetInvocationException e)
			{
				// The callee's C# exception escapes unchanged with its stack trace, where Unity
				// delivers an exception from the Java side as AndroidJavaException.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		protected static T ToResult<T>(object r)
		{
			if (r == null)
				return default(T);
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(r.GetType(), r);
			if (r is T)
				return (T)r;
			if (typeof(T) == typeof(string))
				return (T)(object)r.ToString();
			return (T)Convert.ChangeType(r, typeof(T));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
			: base(FindClass(className), null)
		{
		}
	}

	/// <summary>What the Java side calls back through: Invoke calls this object's C# method of that name.</summary>
	public class AndroidJavaProxy
	{
		private readonly string javaInterface;

		public AndroidJavaProxy(string javaInterface)
		{
			this.javaInterface = javaInterface;
		}

		public virtual object Invoke(string methodName, object[] args)
		{
			if (args == null)
				args = new object[0];
			foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				if (m.Name == methodName && AndroidJavaObject.Matches(m.GetParameters(), args))
					return AndroidJavaObject.Invoke(m, this, m.GetParameters(), args);
			}
			throw new Exception("No such proxy method: " + javaInterface + "." + methodName + " for " + args.Length + " arguments");
		}
	}

	/// <summary>
	/// Both calls do nothing and return 0, JNI's success code, where Unity attaches the calling
	/// thread to the Java VM or detaches it.
	/// </summary>
	public static class AndroidJNI
	{
		public static int AttachCurrentThread()
		{
			return 0;
		}

		public static int DetachCurrentThread()
		{
			return 0;
		}
	}
}
