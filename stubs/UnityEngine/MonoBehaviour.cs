// Stand-in for UnityEngine.MonoBehaviour: script lifecycle messages and Invoke by method name; no engine is available here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal static List<MonoBehaviour> all = new List<MonoBehaviour>();
		internal static List<Invocation> invocations = new List<Invocation>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal bool awoken;
		internal bool started;
		internal bool live;

		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
			public float rate;
			public int frame;
		}

		public void Invoke(string methodName, float time) => Schedule(methodName, time, 0f);

		/// <summary>
		/// A repeat rate of 0 or less runs only once here, like Invoke. Unity rejects a rate of
		/// 0.00001 or below with an exception.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Schedule(methodName, time, repeatRate);

		public void CancelInvoke() => invocations.RemoveAll(i => ReferenceEquals(i.target, this));

		public void CancelInvoke(string methodName) => invocations.RemoveAll(i => ReferenceEquals(i.target, this) && i.method == methodName);

		public bool IsInvoking(string methodName) => invocations.Exists(i => ReferenceEquals(i.target, this) && i.method == methodName);

		void Schedule(string methodName, float time, float rate)
		{
			invocations.Add(new Invocation { target = this, method = methodName, due = Time.time + time, rate = rate, frame = UnityHost.frameCount });
		}

		internal static void RunInvocations()
		{
			List<Invocation> due = invocations.Where(i => i.due <= Time.time && i.frame < UnityHost.frameCount).OrderBy(i => i.due).ToList();
			foreach (Invocation i in due)
			{
				if (!invocations.Contains(i))
					continue;
				if (i.rate > 0f && !i.target.destroyed)
					i.due += i.rate;
				else
					invocations.Remove(i);
				if (i.target.destroyed)
					continue;
				if (FindMethod(i.target.GetType(), i.method, 0) is null)
					Debug.Log("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				else
					i.target.SendEngineMessage(i.method);
			}
		}

		internal override void EngineRefresh()
		{
			if (destroyed || gameObjectValue is null)
				return;
			if (gameObjectValue.activeInHierarchy && !awoken)
			{
				awoken = true;
				SendEngineMessage("Awake");
			}
			bool wanted = enabledValue && !destroyed && gameObjectValue.activeInHierarchy;
			if (wanted != live)
			{
				live = wanted;
				SendEngineMessage(wanted ? "OnEnable" : "OnDisable");
			}
		}

		internal override void EngineDestroy()
		{
			if (destroyed)
				return;
			if (live)
			{
				live = false;
				SendEngineMessage("OnDisable");
			}
			if (awoken)
				SendEngineMessage("OnDestroy");
			RemoveRef(all, this);
			CancelInvoke();
			base.EngineDestroy();
		}

		internal bool SendEngineMessage(string methodName, params object[] args)
		{
			MethodInfo m = FindMethod(GetType(), methodName, args.Length);
			if (m is null)
				return false;
			ParameterInfo[] parameters = m.GetParameters();
			for (int i = 0; i < args.Length; i++)
				if (args[i] is null ? parameters[i].ParameterType.IsValueType : !parameters[i].ParameterType.IsInstanceOfType(args[i]))
					return false;
			try
			{
				m.Invoke(this, args);
			}
			catch (TargetInvocationException e) when (e.InnerException is not null)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		internal static MethodInfo FindMethod(Type type, string name, int argumentCount)
		{
			if (methods.TryGetValue((type, name, argumentCount), out MethodInfo found))
				return found;
			for (Type t = type; t is not null && found is null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length == argumentCount)
					{
						found = m;
						break;
					}
			methods[(type, name, argumentCount)] = found;
			return found;
		}
	}
}
