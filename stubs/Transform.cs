// Stand-in for Unity's Transform and RectTransform: a position, rotation and scale kept relative to
// the parent, so children follow it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		private Transform _parent;

		internal readonly List<Transform> _children = new List<Transform>();

		private Vector3 _localPosition;

		private Quaternion _localRotation = Quaternion.identity;

		/// <summary>
		/// A field here but a property in Unity, so assigning one axis such as localScale.x
		/// directly compiles here and not in Unity.
		/// </summary>
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if ((object)_parent != null)
				{
					_parent._children.Remove(this);
				}
				_parent = value;
				if ((object)value != null)
				{
					value._children.Add(this);
				}
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position
		{
			get
			{
				if ((object)_parent == null)
				{
					return _localPosition;
				}
				return _parent.rotation * Vector3.Scale(_parent.lossyScale, _localPosition) + _parent.position;
			}
			set
			{
				if ((object)_parent == null)
				{
					_localPosition = value;
					return;
				}
				Vector3 scale = _parent.lossyScale;
				Vector3 local = _parent.rotation.inverse * (value - _parent.position);
				_localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
			}
		}

		public Quaternion rotation
		{
			get { return (object)_parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = (object)_parent == null ? value : _parent.rotation.inverse * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return (object)_parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		// A missing or destroyed target leaves the rotation as it is.
		public void LookAt(Transform target)
		{
			if (target)
			{
				rotation = Quaternion.LookRotation(target.position - position);
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			_localRotation = _localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}
	}

	public class RectTransform : Transform
	{
	}
}
