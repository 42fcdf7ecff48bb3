// Stands in for SimpleJson.JsonObject: a JSON object read by SimpleJson.DeserializeObject, used as a
// dictionary or, through dynamic, by member name.
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;

namespace SimpleJson
{
    public class JsonObject : DynamicObject, IDictionary<string, object>
    {
        private readonly Dictionary<string, object> members = new Dictionary<string, object>();

        public object this[string key]
        {
            get => members[key];
            set => members[key] = value;
        }

        public ICollection<string> Keys => members.Keys;

        public ICollection<object> Values => members.Values;

        public int Count => members.Count;

        public bool IsReadOnly => false;

        public void Add(string key, object value) => members.Add(key, value);

        public void Add(KeyValuePair<string, object> item) => members.Add(item.Key, item.Value);

        public void Clear() => members.Clear();

        public bool Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)members).Contains(item);

        public bool ContainsKey(string key) => members.ContainsKey(key);

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)members).CopyTo(array, arrayIndex);

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => members.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => members.GetEnumerator();

        public bool Remove(string key) => members.Remove(key);

        public bool Remove(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)members).Remove(item);

        public bool TryGetValue(string key, out object value) => members.TryGetValue(key, out value);

        public override bool TryGetMember(GetMemberBinder binder, out object result) => members.TryGetValue(binder.Name, out result);

        public override string ToString() => SimpleJson.SerializeObject(this);
    }
}
