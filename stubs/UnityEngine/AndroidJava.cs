// Stands in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass): there is no Java VM here. A Java
// class the device holds is the stand-in class of the same full name in the loaded assemblies (a plug-in's
// Java side: stubs/GarnorexAndroidPlugin); its methods are called by name. Any other class does nothing and
// returns the type's default.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		/// <summary>The stand-in class of the Java class, or null.</summary>
		internal Type m_cClass;
		/// <summary>The stand-in object of a Java object, or null for a class.</summary>
		internal object m_oObject;

		public AndroidJavaObject(string className, params object[] args)
		{
			foreach (Assembly cAssembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				m_cClass = m_cClass ?? cAssembly.GetType(className);
			}
		}

		private AndroidJavaObject(object oObject)
		{
			m_cClass = oObject.GetType();
			m_oObject = oObject;
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, BindingFlags.Instance, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Result<ReturnType>(Invoke(methodName, BindingFlags.Instance, args)); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Result<ReturnType>(Invoke(methodName, BindingFlags.Static, args)); }
		public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }

		/// <summary>The stand-in's public method of that name and number of arguments, called; null without one.</summary>
		private object Invoke(string sMethod, BindingFlags eKind, object[] aoArgs)
		{
			if (m_cClass == null || (eKind == BindingFlags.Instance && m_oObject == null)) return null;
			foreach (MethodInfo cMethod in m_cClass.GetMethods(BindingFlags.Public | eKind))
			{
				if (cMethod.Name == sMethod && cMethod.GetParameters().Length == aoArgs.Length)
				{
					return cMethod.Invoke(m_oObject, aoArgs);
				}
			}
			return null;
		}

		/// <summary>A Java object comes back as an AndroidJavaObject around the stand-in's object.</summary>
		private static ReturnType Result<ReturnType>(object oResult)
		{
			if (oResult == null) return default(ReturnType);
			if (typeof(ReturnType) == typeof(AndroidJavaObject)) return (ReturnType)(object)new AndroidJavaObject(oResult);
			return (ReturnType)oResult;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
