// Stand-in for the studio library Qingame's sproto message object: a value, a table of named
// fields, or an array of messages.
using System.Collections.Generic;

namespace Qingame.Sproto
{
	public class SpObject
	{
		readonly object _value;
		Dictionary<string, SpObject> _table;
		List<SpObject> _array;

		public SpObject()
		{
		}

		public SpObject(object value)
		{
			_value = value;
		}

		public object value
		{
			get { return _value; }
		}

		public bool IsArray
		{
			get { return _array != null; }
		}

		/// <summary>The named field, or null when the message does not have it.</summary>
		public SpObject this[string key]
		{
			get
			{
				SpObject v = null;
				if (_table != null)
				{
					_table.TryGetValue(key, out v);
				}
				return v;
			}
			set
			{
				if (_table == null)
				{
					_table = new Dictionary<string, SpObject>();
				}
				_table[key] = value;
			}
		}

		public SpObject this[int index]
		{
			get { return _array[index]; }
		}

		public int Count
		{
			get { return _array != null ? _array.Count : (_table != null ? _table.Count : 0); }
		}

		public IEnumerable<string> Keys
		{
			get { return _table != null ? _table.Keys : (IEnumerable<string>)new string[0]; }
		}

		/// <summary>Adds a message to this array message.</summary>
		public void Append(SpObject item)
		{
			if (_array == null)
			{
				_array = new List<SpObject>();
			}
			_array.Add(item);
		}

		public void Insert(string key, object value)
		{
			this[key] = value as SpObject ?? new SpObject(value);
		}

		public long AsLong()
		{
			return _value == null ? 0 : System.Convert.ToInt64(_value);
		}

		public int AsInt()
		{
			return (int)AsLong();
		}

		public uint AsUInt()
		{
			return (uint)AsLong();
		}

		public bool AsBool()
		{
			return _value is bool ? (bool)_value : AsLong() != 0;
		}

		public string AsString()
		{
			return _value == null ? null : _value.ToString();
		}
	}
}
