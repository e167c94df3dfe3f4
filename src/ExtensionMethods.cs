using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Politics
{
	public static class ExtensionMethods
	{
		/// <summary>
		/// A random element; throws when there is none.
		/// </summary>
		public static T Random<T>(this IEnumerable<T> source)
		{
			IList<T> list = source as IList<T> ?? source.ToList();
			return list[_Random.Range(0, list.Count)];
		}

		/// <summary>
		/// A random character.
		/// </summary>
		public static char Random(this string source)
		{
			return source[_Random.Range(0, source.Length)];
		}

		/// <summary>
		/// A random value.
		/// </summary>
		public static V Random<K, V>(this Dictionary<K, V> source)
		{
			return source.Values.Random();
		}

		/// <summary>
		/// count different elements in random order (fewer when there are fewer).
		/// </summary>
		public static List<T> Random<T>(this IEnumerable<T> source, int count)
		{
			return source.OrderRandom().Take(count).ToList();
		}

		/// <summary>
		/// A random element, or the default when there is none.
		/// </summary>
		public static T RandomOrDefault<T>(this IEnumerable<T> source)
		{
			IList<T> list = source as IList<T> ?? source.ToList();
			return list.Count == 0 ? default(T) : list.Random();
		}

		public static int RandomIndex<T>(this IEnumerable<T> source)
		{
			return _Random.Range(0, source.Count());
		}

		public static IEnumerable<T> OrderRandom<T>(this IEnumerable<T> source)
		{
			return source.Select(x => new KeyValuePair<float, T>((float)_Random.Range(0f, 1f), x)).OrderBy(x => x.Key).Select(x => x.Value);
		}

		public static float Median(this IEnumerable<float> source)
		{
			List<float> list = source.OrderBy(x => x).ToList();
			int half = list.Count / 2;
			return list.Count % 2 == 1 ? list[half] : (list[half - 1] + list[half]) / 2f;
		}

		/// <summary>
		/// A deep copy through a binary serialization round trip.
		/// </summary>
		public static T DeepCloneSerialization<T>(this T source)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(stream, source);
				stream.Position = 0;
				return (T)formatter.Deserialize(stream);
			}
		}

		/// <summary>
		/// A deep copy field by field; strings, engine objects and delegates are shared, shared
		/// references and cycles inside the source stay shared in the copy.
		/// </summary>
		public static T DeepCloneReflection<T>(this T source)
		{
			return (T)CloneReflection(source, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

		static object CloneReflection(object source, Dictionary<object, object> copies)
		{
			if (source == null)
				return null;
			Type type = source.GetType();
			if (type.IsPrimitive || type.IsEnum || source is string || source is UnityEngine.Object || source is Delegate || source is Type)
				return source;
			object copy;
			if (copies.TryGetValue(source, out copy))
				return copy;
			copy = memberwiseClone.Invoke(source, null);
			copies[source] = copy;
			if (source is Array array)
			{
				Array arrayCopy = (Array)copy;
				if (array.Rank == 1)
					for (int i = 0; i < array.Length; i++)
						arrayCopy.SetValue(CloneReflection(array.GetValue(i), copies), i);
				return copy;
			}
			for (Type t = type; t != null; t = t.BaseType)
				foreach (FieldInfo field in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (!field.FieldType.IsPrimitive && !field.FieldType.IsEnum && field.FieldType != typeof(string))
						field.SetValue(copy, CloneReflection(field.GetValue(source), copies));
			return copy;
		}

		public static void SetTop(this RectTransform transform, float top)
		{
			transform.offsetMax = new Vector2(transform.offsetMax.x, -top);
		}

		public static void SetBottom(this RectTransform transform, float bottom)
		{
			transform.offsetMin = new Vector2(transform.offsetMin.x, bottom);
		}

		/// <summary>
		/// The text without its "$" markers (icons, replace text), for a plain Text where UIFormat
		/// does not draw them.
		/// </summary>
		public static string Remove(this string text)
		{
			return Regex.Replace(text, @"\$\S+", "").TrimStart();
		}
	}
}
