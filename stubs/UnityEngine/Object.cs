// Stand-in for Unity's Object: a name, Destroy, Instantiate, and a destroyed object compares equal to null.
namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// Destroys at once (Unity waits for the end of the frame).
		public static void Destroy(Object o)
		{
			if (IsNull(o))
			{
				return;
			}
			GameObject go = o as GameObject;
			if (go is not null)
			{
				go.DestroyTree();
				return;
			}
			Component c = o as Component;
			if (c is not null)
			{
				c.gameObject.RemoveComponent(c);
				return;
			}
			o.destroyed = true;
		}

		public static T Instantiate<T>(T original, Transform parent = null) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		/// Clones a GameObject (the only kind the game instantiates) with its children; components are
		/// not cloned, but a clone of a placeholder is a placeholder, which adds the components asked for.
		public static Object Instantiate(Object original, Transform parent)
		{
			GameObject source = (GameObject)original;
			GameObject clone = GameObject.CloneTree(source);
			clone.name = source.name + "(Clone)";
			if (parent is not null)
			{
				clone.transform.SetParent(parent, false);
			}
			return clone;
		}

		internal static bool IsNull(Object o)
		{
			return o is null || o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other is null)
			{
				return IsNull(this);
			}
			Object o = other as Object;
			return o is not null && this == o;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}
}
