// Stand-in for the Unity engine: GameObject, with its tag, layer, active state and components.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy =>
            activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            Host.Sync();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Host.Sync();
            return component;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public bool CompareTag(string value) => tag == value;

        /// <summary>Calls the named method on every script of this object, as a UI button or an animation event does.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
            {
                var method = Host.FindMethod(script.GetType(), methodName);
                if (method == null)
                    continue;
                found = true;
                var parameters = method.GetParameters();
                object[] args = parameters.Length == 0 ? null
                    : new[] { System.Convert.ChangeType(value, parameters[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
                Host.Invoke(script, method, args);
            }
            if (!found)
                Debug.Log($"SendMessage {methodName} has no receiver on {name}");
        }
    }
}
