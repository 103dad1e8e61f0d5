using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ord.Common
{
	/// <summary>
	/// 読み込み時に、保存したデータで使う型以外を拒否する
	/// </summary>
	public sealed class CSerializeBinder : SerializationBinder
	{
		private readonly Type[] m_types;

		/// <summary>
		/// types: the classes the data holds. Their fields' primitives, enums, strings, arrays,
		/// lists and dictionaries pass too.
		/// </summary>
		public CSerializeBinder(params Type[] types)
		{
			m_types = types;
		}

		/// <summary>
		/// Anything that does not resolve or is not admitted throws before it is built.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type == null || !IsAllowedType(type))
			{
				throw new SerializationException("Unexpected type in serialized data: " + typeName);
			}
			return type;
		}

		private bool IsAllowedType(Type type)
		{
			if (type.IsArray)
			{
				return IsAllowedType(type.GetElementType());
			}
			if (type.IsGenericType)
			{
				// A dictionary is written with its key/value pairs and its key comparer.
				Type def = type.GetGenericTypeDefinition();
				return (def == typeof(List<>) || def == typeof(Dictionary<,>) || def == typeof(KeyValuePair<,>)
					|| def == EqualityComparer<int>.Default.GetType().GetGenericTypeDefinition())
					&& Array.TrueForAll(type.GetGenericArguments(), IsAllowedType);
			}
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || Array.IndexOf(m_types, type) >= 0;
		}
	}
}
