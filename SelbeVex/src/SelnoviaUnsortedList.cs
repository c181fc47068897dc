/*
 * Key to value list that keeps the order in which the entries were added (the combo boxes list the
 * texts in that order). Whole-number keys match by value whatever their type, so a value added
 * under a ushort key is found with an int of the same value; the keys come back as they were added.
 */
using System;
using System.Collections;

namespace SelbeVex
{
	public class SelnoviaUnsortedList
	{
		#region Fields

		private ArrayList m_Keys = new ArrayList();
		private ArrayList m_Values = new ArrayList();

		#endregion

		#region Properties

		public ICollection Keys
		{
			get { return (ArrayList)m_Keys.Clone(); }
		}

		public ICollection Values
		{
			get { return (ArrayList)m_Values.Clone(); }
		}

		/// <summary>
		/// Value of key; null when the key is not in the list. Setting a new key adds it at the end.
		/// </summary>
		public object this[object key]
		{
			get
			{
				int index = IndexOfKey(key);
				return (index < 0) ? null : m_Values[index];
			}
			set
			{
				int index = IndexOfKey(key);
				if (index < 0) {
					Add(key, value);
				}
				else {
					m_Values[index] = value;
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds an entry at the end; a key already present throws ArgumentException.
		/// </summary>
		public void Add(object key, object value)
		{
			if (IndexOfKey(key) >= 0) {
				throw new ArgumentException("An item with the same key has already been added.", "key");
			}
			m_Keys.Add(key);
			m_Values.Add(value);
		}

		public void Remove(object key)
		{
			int index = IndexOfKey(key);
			if (index >= 0) {
				m_Keys.RemoveAt(index);
				m_Values.RemoveAt(index);
			}
		}

		public void Clear()
		{
			m_Keys.Clear();
			m_Values.Clear();
		}

		/// <summary>
		/// Key of the first entry whose value equals value; null when there is none.
		/// </summary>
		public object GetKeyByValue(object value)
		{
			for (int i = 0; i < m_Values.Count; i++) {
				if (object.Equals(m_Values[i], value)) {
					return m_Keys[i];
				}
			}
			return null;
		}

		private int IndexOfKey(object key)
		{
			for (int i = 0; i < m_Keys.Count; i++) {
				if (KeyEquals(m_Keys[i], key)) {
					return i;
				}
			}
			return -1;
		}

		private static bool KeyEquals(object a, object b)
		{
			if (object.Equals(a, b)) {
				return true;
			}
			if (IsWholeNumber(a) && IsWholeNumber(b)) {
				return Convert.ToDecimal(a) == Convert.ToDecimal(b);
			}
			return false;
		}

		private static bool IsWholeNumber(object o)
		{
			return o is byte || o is sbyte || o is short || o is ushort || o is int || o is uint || o is long || o is ulong;
		}

		#endregion
	}
}
