// Stands in for SimpleJSON's JSONNode: a parsed JSON value (the parsing is handed to System.Text.Json).
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonNode node;

        JSONNode(JsonNode node)
        {
            this.node = node;
        }

        public static JSONNode Parse(string aJSON) => new JSONNode(JsonNode.Parse(aJSON));

        public override string ToString() => node == null ? "null" : node.ToJsonString();
    }
}
