// Stands in for SimpleJson.JsonArray: a JSON array read by SimpleJson.DeserializeObject.
using System.Collections.Generic;

namespace SimpleJson
{
    public class JsonArray : List<object>
    {
        public JsonArray(IEnumerable<object> items) : base(items)
        {
        }
    }
}
