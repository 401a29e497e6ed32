// Stand-in for Unity's Transform: the parent and children of a GameObject and its local position
// and rotation. The world position adds up the local positions (rotation is left out).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		readonly List<Transform> _children = new List<Transform>();
		Transform _parent;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public int childCount
		{
			get { return _children.Count; }
		}

		public Vector3 position
		{
			get { return _parent is null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent is null ? value : value - _parent.position; }
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			if (ReferenceEquals(newParent, _parent))
			{
				return;
			}
			Vector3 world = position;
			bool before = gameObject.activeInHierarchy;
			Detach();
			if (newParent is not null)
			{
				_parent = newParent;
				newParent._children.Add(this);
			}
			if (worldPositionStays)
			{
				position = world;
			}
			bool after = gameObject.activeInHierarchy;
			if (before != after)
			{
				gameObject.NotifyActive(after);
			}
		}

		internal void Detach()
		{
			if (_parent is not null)
			{
				_parent._children.Remove(this);
				_parent = null;
			}
		}

		/// Follows a '/' path through the children by name. On a placeholder, a missing child is
		/// made (as an active placeholder); otherwise a missing child gives null.
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current._children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next is null)
				{
					if (!current.gameObject.isPlaceholder)
					{
						return null;
					}
					GameObject made = new GameObject(part);
					made.isPlaceholder = true;
					made.transform.SetParent(current, false);
					next = made.transform;
				}
				current = next;
			}
			return current;
		}

		public Transform GetChild(int index)
		{
			return _children[index];
		}

		public void SetSiblingIndex(int index)
		{
			if (_parent is null)
			{
				return;
			}
			List<Transform> siblings = _parent._children;
			siblings.Remove(this);
			if (index < 0)
			{
				index = 0;
			}
			if (index > siblings.Count)
			{
				index = siblings.Count;
			}
			siblings.Insert(index, this);
		}

		internal Transform[] Children()
		{
			return _children.ToArray();
		}

		public IEnumerator GetEnumerator()
		{
			return Children().GetEnumerator();
		}
	}
}
