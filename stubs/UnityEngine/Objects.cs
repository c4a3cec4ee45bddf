// Stand-in of the game engine (UnityEngine), not the engine itself: objects, components,
// transforms and behaviours, with the activation messages and coroutines that scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool gone;
		public virtual string name { get; set; }

		/// <summary>False for null and for objects dropped with their scene.</summary>
		public static implicit operator bool(Object o) => o != null && !o.gone;

		/// <summary>A T on an active object of the scene, enabled or not.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = ((GameObject)original).Copy(null);
			copy.transform.position = position;
			if (!Engine.building && copy.activeInHierarchy)
				copy.Activate();
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }
		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = (Transform)Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			Engine.objects.Add(this);
			foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
				Add((Component)Activator.CreateInstance(type));
		}

		public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		/// <summary>Off: OnDisable and coroutines stop; on: Awake the first time, then OnEnable.</summary>
		public void SetActive(bool value)
		{
			if (value == activeSelf)
				return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (Engine.building || gone)
				return;
			if (was)
				Deactivate();
			else if (activeInHierarchy)
				Activate();
		}

		internal Component Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour b && !Engine.building && activeInHierarchy)
				Engine.Wake(b);
			return c;
		}

		internal void Activate()
		{
			foreach (var b in components.OfType<Behaviour>().ToArray())
				Engine.Wake(b);
			foreach (Transform child in transform)
				if (child.gameObject.activeSelf)
					child.gameObject.Activate();
		}

		void Deactivate()
		{
			foreach (var b in components.OfType<Behaviour>().ToArray())
				if (b.enabled)
					Engine.Send(b, "OnDisable");
			Engine.routines.RemoveAll(r => r.owner.gameObject == this);
			foreach (Transform child in transform)
				if (child.gameObject.activeSelf)
					child.gameObject.Deactivate();
		}

		/// <summary>A copy with member-wise copies of the components and children.</summary>
		internal GameObject Copy(Transform parent)
		{
			var copy = (GameObject)MemberwiseClone();
			copy.components = components.Select(c => c.Copy(copy)).ToList();
			copy.transform = (Transform)copy.components[0];
			copy.transform.children = new List<Transform>();
			copy.transform.parentTransform = parent;
			parent?.children.Add(copy.transform);
			Engine.objects.Add(copy);
			foreach (Transform child in transform)
				child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public Collider2D collider2D => GetComponent<Collider2D>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		internal Component Copy(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			if (copy is Behaviour b)
				b.awoken = b.started = false;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool awoken, started;

		/// <summary>Changing it on an active object calls OnEnable or OnDisable.</summary>
		public bool enabled
		{
			get => on;
			set
			{
				if (on == value)
					return;
				on = value;
				if (!Engine.building && !gone && gameObject.activeInHierarchy)
					Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine at once to its first yield.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			Engine.routines.Add(c);
			c.Next();
			return c;
		}

		public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.frame + time / 0.02));
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.b == this && i.name == methodName);
	}

	/// <summary>2D: z turns points about the position, localScale scales x and y.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.TransformPoint(localPosition);
			set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
		}

		/// <summary>Setting it keeps the world position.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
			}
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + Turn(new Vector3(point.x * localScale.x, point.y * localScale.y, point.z), eulerAngles.z);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Turn(point - position, -eulerAngles.z);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z);
		}

		static Vector3 Turn(Vector3 v, float degrees)
		{
			double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
		}

		public void Translate(Vector3 translation, Space relativeTo) => position += translation;

		public void DetachChildren()
		{
			foreach (var child in children.ToArray())
				child.parent = null;
		}

		/// <summary>The children, inactive ones too.</summary>
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
	}
}
