// Stand-in for Unity's events (UnityEngine.Events): runtime listeners kept in a list and called in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal object proprietaire;
        /// <summary>The event of a component: a copy made by Instantiate gets its own, empty one (runtime listeners are not copied, as in Unity).</summary>
        internal static T De<T>(ref T e, object p) where T : UnityEventBase, new()
        {
            if (e == null || e.proprietaire != p) e = new T { proprietaire = p };
            return e;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> ecouteurs = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => ecouteurs.Add(a);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in ecouteurs.ToArray()) a(arg0); }
    }
}
