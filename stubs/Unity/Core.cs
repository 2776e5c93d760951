// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform). Not Unity: a plain replacement, written for this project, that lets the game's
// scripts run outside the engine. The loop itself is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		public string name;

		public static bool operator ==(Object a, Object b)
		{
			if (a is null) return b is null || b.destroyed;
			if (b is null) return a.destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
		public static void Destroy(Object obj) { Engine.DestroyLater(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.Root().gameObject.keep = true;
		}
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true, keep, isAsset;
		public Transform transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("GameObject") { }
		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.CreatingAssets;
			transform = new Transform();
			Attach(transform);
			if (!isAsset) Engine.objects.Add(this);
		}

		internal void Attach(Component c) { c.gameObject = this; c.name = name; components.Add(c); }

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (value == active) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t && !c.destroyed) return t;
			return null;
		}

		public T[] GetComponents<T>() where T : class { return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => c as T).ToArray(); }

		public void SendMessage(string methodName) { foreach (Component c in components.ToArray()) Engine.Send(c, methodName); }
	}

	public class Component : Object
	{
		[NonSerialized] public GameObject gameObject;
		[NonSerialized] internal bool awoken, started;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		internal virtual bool IsEnabled { get { return true; } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal override bool IsEnabled { get { return isEnabled; } }
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal float until;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator e = Engine.Call(this, methodName) as IEnumerator;
			return e == null ? null : Engine.StartRoutine(this, methodName, e);
		}
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, null, routine); }
		public void StopCoroutine(string methodName) { Engine.StopRoutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopRoutines(this, null); }
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.name == methodName); }
	}

	public class Transform : Component
	{
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;
		[NonSerialized] Transform par;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }

		public Transform parent { get { return par; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 wp = position;
			Quaternion wr = rotation;
			if (par != null) par.children.Remove(this);
			par = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) { position = wp; rotation = wr; }
		}
		internal Transform Root() { return par == null ? this : par.Root(); }

		public Vector3 position
		{
			get { return par == null ? lp : par.TransformPoint(lp); }
			set { lp = par == null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return par == null ? lr : par.rotation * lr; }
			set { lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return Unscale(Quaternion.Inverse(rotation) * (p - position)); }
		public Vector3 InverseTransformVector(Vector3 v) { return Unscale(Quaternion.Inverse(rotation) * v); }
		Vector3 Unscale(Vector3 v) { Vector3 s = lossyScale; return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z); }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.magnitude > 1e-5f) rotation = Quaternion.LookRotation(d);
		}
	}
}
