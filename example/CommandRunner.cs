/*
 * Parses one text command, carries it out and prints the result. Run splits the line into tokens
 * and hands them to Exec, which either drives frames and input through Host, Input and Screen, or
 * goes to Call and Show for reflection. Call and Show resolve a name first as a scene object and
 * then as a class, for which Live picks the first matching component. Convert turns argument text
 * into parameter values, and Fmt renders each printed value on one line, recursing into lists,
 * dictionaries and structs. Any exception ends as a single error line written by Run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Runs one command line against the scene of SceneBuilder, doing what the engine and NGUI would:
/// frames, input, NGUI events and wired buttons (call), and inspection (show, labels).
/// Engine log lines go to standard output as they happen; the command's own output goes to output.
/// </summary>
public static class CommandRunner
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
	const BindingFlags Declared = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
	/// <summary>
	/// The non-public "values" field of Material, read through reflection; Fmt casts it to a
	/// dictionary so it can list the values set on a material.
	/// </summary>
	static readonly FieldInfo MaterialValues = typeof(Material).GetField("values", BindingFlags.NonPublic | BindingFlags.Instance);

	public static void Run(string line, TextWriter output)
	{
		// Each token is either a double-quoted run, with the quotes dropped, or a run of non-space
		// characters. For example, call AskDialog Show "Quit now?" gives four tokens, the last
		// being Quit now? with its space kept.
		List<string> a = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
		// Blank lines and lines whose first token starts with # produce no output.
		if (a.Count == 0 || a[0].StartsWith("#")) return;
		try { Exec(a, output); }
		catch (Exception e)
		{
			// MethodInfo.Invoke wraps whatever the called method throws, so the inner exception is
			// unwrapped to print the game's own message. Every failure becomes one error line, and
			// the caller's loop goes on to the next line.
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			output.WriteLine("error: " + e.Message);
		}
	}

	static void Exec(List<string> a, TextWriter o)
	{
		// A missing argument throws, and Run reports that as an error line.
		string A(int i) => i < a.Count ? a[i] : throw new Exception("missing argument");
		switch (a[0])
		{
			// Runs n frames, passing 1/60 as the step to each; zero or a negative count runs none.
			case "frames": for (int i = int.Parse(A(1), Inv); i > 0; i--) Host.Frame(1f / 60f); break;
			// The key name is matched to KeyCode without regard to case.
			case "key": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), A(1), true), Down(A(2))); break;
			case "button": Input.SetButton(A(1), Down(A(2))); break;
			case "axis": Input.SetAxis(A(1), float.Parse(A(2), Inv)); break;
			// The three tokens are joined into "x,y,z" so that Convert's vector parsing is reused.
			case "tilt": Input.SetAcceleration((Vector3)Convert(A(1) + "," + A(2) + "," + A(3), typeof(Vector3))); break;
			// The third token is optional; without it, null is passed instead of a down or up
			// state.
			case "mouse": Input.SetMouse(float.Parse(A(1), Inv), float.Parse(A(2), Inv), a.Count > 3 ? Down(A(3)) : (bool?)null); break;
			// The last argument to SetResolution is the fullscreen flag, so the resolution is set
			// as windowed.
			case "screen": Screen.SetResolution(int.Parse(A(1), Inv), int.Parse(A(2), Inv), false); break;
			case "call": Call(A(1), A(2), a.Skip(3).ToArray(), o); break;
			case "show": Show(A(1), o); break;
			case "labels":
				// Only enabled labels with text are listed. TextMesh is not a Behaviour and has no
				// enabled flag, so only its text is checked.
				foreach (UILabel l in Object.FindObjectsOfType<UILabel>())
					if (l.enabled && !string.IsNullOrEmpty(l.text)) o.WriteLine(l.name + ": " + Fmt(l.text));
				foreach (TextMesh t in Object.FindObjectsOfType<TextMesh>())
					if (!string.IsNullOrEmpty(t.text)) o.WriteLine(t.name + ": " + Fmt(t.text));
				break;
			default: throw new Exception("unknown command " + a[0]);
		}
	}

	/// <summary>
	/// Accepts exactly "down" or "up"; any other spelling throws.
	/// </summary>
	static bool Down(string s) => s == "down" ? true : s == "up" ? false : throw new Exception("expected down or up, got " + s);

	/// <summary> An object by name: active ones first, then any object the scene builder made. </summary>
	public static GameObject Find(string name)
	{
		// GameObject.Find only sees active objects, so inactive ones are looked up in the
		// builder's dictionary instead.
		GameObject g = GameObject.Find(name);
		if (g == null) SceneBuilder.Objects.TryGetValue(name, out g);
		// A destroyed object compares equal to null under Unity's operator but is not a real null
		// reference. Returning a true null lets callers chain ?? on the result.
		return g != null ? g : null;
	}

	/// <summary>
	/// The name is first looked up as given in the game's assembly, then in the UnityEngine
	/// namespace; for example, "Camera" resolves to UnityEngine.Camera.
	/// </summary>
	static Type FindType(string n) => typeof(Persistent).Assembly.GetType(n) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + n);

	/// <summary> The first component of a type, on an active object if there is one. </summary>
	static Component Live(Type t)
	{
		Component any = null;
		// A null type or a non-component type yields null, so the ?. in Show falls through to its
		// error.
		if (t == null || !typeof(Component).IsAssignableFrom(t)) return null;
		// The loop walks the builder's objects in dictionary order and skips destroyed entries.
		// The first hit on an object active in the hierarchy wins; otherwise the first hit on an
		// inactive object is used.
		foreach (GameObject g in SceneBuilder.Objects.Values)
		{
			Component c = g != null ? g.GetComponent(t) : null;
			if (c == null) continue;
			if (g.activeInHierarchy) return c;
			any = any ?? c;
		}
		return any;
	}

	static void Call(string target, string method, string[] args, TextWriter o)
	{
		// Targets are tried in order. For an object, these are its components and then the
		// GameObject itself. For a class, they are a live component, if one is found, and then the
		// Type itself for static members.
		var targets = new List<object>();
		GameObject g = Find(target);
		if (g != null)
		{
			targets.AddRange(g.GetComponents<Component>());
			targets.Add(g);
		}
		else
		{
			Type t = FindType(target) ?? throw new Exception("unknown object or class " + target);
			Component c = Live(t);
			if (c != null) targets.Add(c);
			targets.Add(t);
		}
		Exception bad = null;
		foreach (object x in targets)
		{
			Type t = x as Type ?? x.GetType();
			var ms = new List<MethodInfo>();
			// Methods of every visibility are collected from the type and each base class, most
			// derived first. Open generic methods are left out because they cannot be invoked.
			for (Type b = t; b != null; b = b.BaseType) ms.AddRange(b.GetMethods(Declared).Where(m => m.Name == method && !m.ContainsGenericParameters));
			// OrderBy is stable and false sorts before true, so overloads with exactly args.Length
			// parameters are tried first; the rest keep their declared order.
			foreach (MethodInfo m in ms.OrderBy(m => m.GetParameters().Length != args.Length))
			{
				ParameterInfo[] ps = m.GetParameters();
				// On a Type target only static methods qualify. Any parameters after the given
				// arguments must have defaults; for example, Foo(int a, bool b = true) called with
				// one argument runs with b = true.
				if ((x is Type && !m.IsStatic) || args.Length > ps.Length || ps.Skip(args.Length).Any(p => !p.HasDefaultValue)) continue;
				object[] vals;
				try { vals = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray(); }
				catch (Exception e) { bad = e; continue; }
				object r = m.Invoke(m.IsStatic ? null : x, vals);
				// An IEnumerator returned by a MonoBehaviour method is run as a coroutine on that
				// behaviour. Any other non-void result is printed.
				if (r is IEnumerator e2 && x is MonoBehaviour mb) mb.StartCoroutine(e2);
				else if (m.ReturnType != typeof(void)) o.WriteLine(Fmt(r));
				// Only the first method that accepts the arguments is invoked.
				return;
			}
		}
		// No such method: a public field or property of that name is read (no argument) or set (one), as the inspector would.
		foreach (object x in targets)
		{
			// FlattenHierarchy makes public static members of base classes visible as well; the
			// first field or property with the name is used.
			MemberInfo mi = (x as Type ?? x.GetType()).GetMember(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
			FieldInfo f = mi as FieldInfo;
			PropertyInfo p = mi as PropertyInfo;
			// On a Type target the member must be static; this is judged from the field, or else
			// from the property's getter.
			if (mi == null || args.Length > 1 || (x is Type && !(f?.IsStatic ?? p.GetMethod.IsStatic))) continue;
			if (args.Length == 0) o.WriteLine(Fmt(f != null ? f.GetValue(x) : p.GetValue(x)));
			else if (f != null) f.SetValue(x, Convert(args[0], f.FieldType));
			else p.SetValue(x, Convert(args[0], p.PropertyType));
			return;
		}
		// A stored conversion error is preferred over the generic message.
		throw bad ?? new Exception("no method or field " + method + " taking " + args.Length + " argument(s) on " + target);
	}

	/// <summary> Text to a parameter's type: numbers, bools, enums, "x,y" / "x,y,z" vectors (Euler angles
	/// for a rotation), or an object's name for a GameObject or one of its components. </summary>
	static object Convert(string s, Type t)
	{
		// String and object parameters take the text as it is, so "null" stays the literal text
		// "null" for them.
		if (t == typeof(string) || t == typeof(object)) return s;
		// The text "null" gives a null reference for any reference type.
		if (s == "null" && !t.IsValueType) return null;
		// Enum names are matched without regard to case.
		if (t.IsEnum) return Enum.Parse(t, s, true);
		if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion))
		{
			// For example, "0,90,0" for a Quaternion gives a 90 degree turn about y via
			// Quaternion.Euler.
			float[] v = s.Split(',').Select(x => float.Parse(x, Inv)).ToArray();
			// A Vector2 needs two numbers; a Vector3 or a Quaternion needs three.
			if (v.Length != (t == typeof(Vector2) ? 2 : 3)) throw new Exception("bad vector " + s);
			return t == typeof(Vector2) ? new Vector2(v[0], v[1]) : t == typeof(Vector3) ? new Vector3(v[0], v[1], v[2]) : (object)Quaternion.Euler(v[0], v[1], v[2]);
		}
		if (typeof(Object).IsAssignableFrom(t))
		{
			GameObject g = Find(s) ?? throw new Exception("unknown object " + s);
			// This is true for GameObject and for UnityEngine.Object, which get the object itself;
			// any other type gets that component from the object.
			object c = t.IsAssignableFrom(typeof(GameObject)) ? g : g.GetComponent(t);
			return c ?? throw new Exception(s + " has no " + t.Name);
		}
		// Everything else goes through ChangeType with the invariant culture, so ints, floats and
		// "true"/"false" parse; a bad format throws, and Call records that as a conversion
		// failure.
		return System.Convert.ChangeType(s, t, Inv);
	}

	static void Show(string name, TextWriter o)
	{
		// An object name is tried first; otherwise a class name selects the object that holds its
		// live component.
		GameObject g = Find(name) ?? Live(FindType(name))?.gameObject ?? throw new Exception("unknown object " + name);
		o.WriteLine(g.name + ": active " + g.activeSelf + ", in hierarchy " + g.activeInHierarchy);
		o.WriteLine("  position = " + Fmt(g.transform.position));
		o.WriteLine("  rotation = " + Fmt(g.transform.eulerAngles));
		foreach (Component c in g.GetComponents<Component>())
		{
			// Transform is skipped because its position and rotation are printed above.
			if (c is Transform) continue;
			string cn = c.GetType().Name;
			// A name is printed only once per component. Because the walk starts at the concrete
			// type, a derived member hides a base member of the same name.
			var done = new HashSet<string>();
			if (c is Behaviour be) o.WriteLine("  " + cn + ".enabled = " + be.enabled);
			// The walk stops at Component, Behaviour or MonoBehaviour, so only members from game
			// or engine classes below those are listed.
			for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MemberInfo m in t.GetMembers(Declared & ~BindingFlags.NonPublic))
				{
					object v;
					try
					{
						if (m is FieldInfo f) v = f.GetValue(c);
						else if (m is PropertyInfo p && p.GetGetMethod() != null && p.GetIndexParameters().Length == 0) v = p.GetValue(c);
						else continue;
					}
					catch { continue; }
					if (!done.Add(m.Name)) continue;
					o.WriteLine("  " + cn + "." + m.Name + " = " + Fmt(v));
				}
		}
	}

	/// <summary>
	/// Rounds to 3 places. Adding 0.0 turns a negative zero into a positive one, so -0.0001 prints
	/// as "0" rather than "-0".
	/// </summary>
	static string F(double d) => (Math.Round(d, 3) + 0.0).ToString(Inv);

	/// <summary> One line for a value: numbers rounded to 3 places, engine objects by name (a material with the values
	/// set on it), lists in brackets. </summary>
	public static string Fmt(object v)
	{
		// Case order matters. Material comes before Object, string comes before IEnumerable
		// because a string is a sequence of chars, and IDictionary comes before IEnumerable.
		switch (v)
		{
			case null: return "null";
			// The "when m" guard uses Unity's bool conversion, so a destroyed material falls to
			// the next case and prints "null".
			case Material m when m: return m.name + " {" + string.Join(", ", ((Dictionary<string, object>)MaterialValues.GetValue(m)).Select(p => p.Key + "=" + Fmt(p.Value))) + "}";
			case Object u: return u ? u.name : "null";
			// Newlines are escaped so that a value always fits on one output line.
			case string s: return s.Replace("\n", "\\n");
			case float f: return F(f);
			case double d: return F(d);
			case Vector2 a: return "(" + F(a.x) + ", " + F(a.y) + ")";
			case Vector3 a: return "(" + F(a.x) + ", " + F(a.y) + ", " + F(a.z) + ")";
			case Quaternion q: return Fmt(q.eulerAngles);
			case Color c: return "(" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ", " + F(c.a) + ")";
			case LayerMask m: return m.value.ToString(Inv);
			case IDictionary d: return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => Fmt(k) + ": " + Fmt(d[k]))) + "}";
			case IEnumerable e: return List(e.Cast<object>());
		}
		Type t = v.GetType();
		// For a BetterList, only the first "size" entries of its buffer array are listed.
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(BetterList<>))
			return List(((IEnumerable)t.GetField("buffer").GetValue(v)).Cast<object>().Take((int)t.GetField("size").GetValue(v)));
		// Any other struct prints as its public instance fields, each formatted recursively.
		if (t.IsValueType && !t.IsPrimitive && !t.IsEnum)
			return "{" + string.Join(", ", t.GetFields().Where(f => !f.IsStatic).Select(f => f.Name + "=" + Fmt(f.GetValue(v)))) + "}";
		return System.Convert.ToString(v, Inv);
	}

	static string List(IEnumerable<object> e)
	{
		object[] a = e.ToArray();
		// At most 32 items are shown; for example, a list of 40 prints 32 items followed by ", ...
		// (40)".
		return "[" + string.Join(", ", a.Take(32).Select(Fmt)) + (a.Length > 32 ? ", ... (" + a.Length + ")" : "") + "]";
	}
}
