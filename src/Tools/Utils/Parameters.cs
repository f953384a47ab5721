using System.Collections;
using System.Collections.Generic;

namespace Tools.Utils
{
	/// <summary>
	/// Typed key/value settings handed to the ads and SNS providers. A reader gets its default
	/// (or null) when the key is absent or holds another type.
	/// </summary>
	public class Parameters
	{
		private Dictionary<string, object> m_values = new Dictionary<string, object>();

		public void addString(string p_key, string p_value)
		{
			m_values[p_key] = p_value;
		}

		public void addBool(string p_key, bool p_value)
		{
			m_values[p_key] = p_value;
		}

		public string getString(string p_key)
		{
			return getString(p_key, null);
		}

		public string getString(string p_key, string p_default)
		{
			object value;
			return m_values.TryGetValue(p_key, out value) && value is string ? (string)value : p_default;
		}

		public bool getBool(string p_key, bool p_default)
		{
			object value;
			return m_values.TryGetValue(p_key, out value) && value is bool ? (bool)value : p_default;
		}

		public int getInt(string p_key, int p_default)
		{
			object value;
			return m_values.TryGetValue(p_key, out value) && value is int ? (int)value : p_default;
		}

		public ArrayList getArrayList(string p_key)
		{
			object value;
			return m_values.TryGetValue(p_key, out value) ? value as ArrayList : null;
		}
	}
}
