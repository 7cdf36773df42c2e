// Stand-in for Unity's objects, components, transforms, trigger boxes and messages; Engine is its
// own: the host runs each frame with Engine.Step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public string name { get; set; }

		public static implicit operator bool(Object o) => o is not null && !o.destroyed && (o is not Component c || c.gameObject);

		public static T FindObjectOfType<T>() where T : Object =>
			Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

		public static void Destroy(Object o)
		{
			// Acts at once and only on a GameObject, sending OnDisable but no OnDestroy; Unity
			// destroys at the end of the frame, also removes lone components and calls OnDestroy.
			foreach (var g in (o as GameObject)?.Disable() ?? new())
			{
				g.destroyed = true;
				Engine.Objects.Remove(g);
			}
		}

		// Fields that pointed into the original point at the copies.
		public static GameObject Instantiate(GameObject original)
		{
			// Clones keep the original's name and get Awake and OnEnable only at the next
			// Engine.Step, while Unity names them "(Clone)" and wakes active ones inside
			// Instantiate.
			var map = new Dictionary<Object, Object>();
			foreach (var g in original.Tree())
				map[g] = new GameObject(g, map);
			foreach (var c in map.Values.OfType<Component>())
				for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(Engine.Declared))
						f.SetValue(c, f.GetValue(c) switch
						{
							Object o when map.TryGetValue(o, out var copy) => copy,
							Events.UnityEventBase e => Activator.CreateInstance(e.GetType()),
							var v => v
						});
			var root = (GameObject)map[original];
			root.transform.parent = null;
			return root;
		}

		internal Object MemberwiseCopy() => (Object)MemberwiseClone();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		internal bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = (Transform)Add(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (var t in types.Except(new[] { transform.GetType() }))
				Add(t);
			Engine.Objects.Add(this);
		}

		internal GameObject(GameObject original, Dictionary<Object, Object> map)
		{
			name = original.name;
			activeSelf = original.activeSelf;
			foreach (var c in original.components)
			{
				var copy = (Component)c.MemberwiseCopy();
				copy.gameObject = this;
				copy.awoken = copy.started = copy.enabled = false;
				components.Add(copy);
				map[c] = copy;
			}
			transform = (Transform)map[original.transform];
			Engine.Objects.Add(this);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// SetActive(true) sends nothing here and OnEnable waits for the next Engine.Step, whereas
		/// Unity calls it inside SetActive.
		/// </summary>
		public void SetActive(bool value)
		{
			if (!value)
				Disable();
			activeSelf = value;
		}

		Component Add(Type type)
		{
			foreach (var r in type.GetCustomAttributes<RequireComponent>(true))
				if (!components.Any(r.type.IsInstanceOfType))
					Add(r.type);
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			// Unity's serializer gives every event field an instance.
			foreach (var f in type.GetFields())
				if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null)
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
			components.Add(c);
			return c;
		}

		internal List<GameObject> Tree()
		{
			var tree = new List<GameObject> { this };
			for (int i = 0; i < tree.Count; i++)
				tree.AddRange(Engine.Objects.Where(g => g.transform.parent == tree[i].transform));
			return tree;
		}

		internal List<GameObject> Disable()
		{
			var tree = Tree();
			foreach (var c in tree.SelectMany(g => g.components))
				if (c.enabled)
				{
					c.enabled = false;
					Engine.Send(c, "OnDisable");
				}
			return tree;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started, enabled;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInParent<T>() where T : Component => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
	}

	public class MonoBehaviour : Component { }

	public class Transform : Component
	{
		public Transform parent { get; internal set; }
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		// Keeps the world position and rotation, as Unity does.
		public void SetParent(Transform value)
		{
			var p = position;
			var r = rotation;
			parent = value;
			position = p;
			rotation = r;
		}

		public Vector3 position
		{
			get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent is null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public static class RectTransformUtility
	{
		/// <summary>
		/// The camera is ignored and the rect is taken as centred on its position; Unity projects
		/// through the camera.
		/// </summary>
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			var d = screenPoint - rect.position;
			return Math.Abs(d.x) <= rect.sizeDelta.x / 2 && Math.Abs(d.y) <= rect.sizeDelta.y / 2;
		}
	}

	public class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent(Type requiredComponent) => type = requiredComponent;
	}

	public static class Engine
	{
		public static readonly List<GameObject> Objects = new();
		internal const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static void Step(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Run(c =>
			{
				if (c.enabled)
					return;
				if (!c.awoken)
					Send(c, "Awake");
				c.awoken = c.enabled = true;
				Send(c, "OnEnable");
			});
			Run(c =>
			{
				if (!c.started)
					Send(c, "Start");
				c.started = true;
			});
			Run(c => Send(c, "Update"));
			Input.EndFrame();
		}

		static void Run(Action<Component> message)
		{
			foreach (var c in Objects.SelectMany(g => g.components).ToList())
				if (c is MonoBehaviour && c && c.gameObject.activeInHierarchy)
					message(c);
		}

		internal static void Send(Component c, string message, params object[] args)
		{
			for (var t = c.GetType(); t is not null; t = t.BaseType)
			{
				var m = t.GetMethod(message, Declared);
				if (m is not null)
				{
					m.Invoke(c, args);
					return;
				}
			}
		}
	}

	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Contains(Vector3 point)
		{
			var d = point - transform.position;
			return Math.Abs(d.x) <= size.x / 2 && Math.Abs(d.y) <= size.y / 2 && Math.Abs(d.z) <= size.z / 2;
		}
	}

	public class CharacterController : Collider
	{
		public bool isGrounded { get; private set; }

		public void Move(Vector3 motion)
		{
			var from = transform.position;
			var to = from + motion;
			// Ground is the plane y = 0 and no collider blocks the move; Unity's controller stops
			// at colliders and sets isGrounded from contact below.
			isGrounded = to.y <= 0;
			if (isGrounded)
				to.y = 0;
			transform.position = to;
			foreach (var box in Engine.Objects.SelectMany(g => g.components).OfType<Collider>().Where(c => c.GetType() == typeof(Collider)).ToList())
				if (box && box.gameObject.activeInHierarchy && box.Contains(to) && !box.Contains(from))
					box.gameObject.components.ToList().ForEach(m => Engine.Send(m, "OnTriggerEnter", this));
		}
	}
}
