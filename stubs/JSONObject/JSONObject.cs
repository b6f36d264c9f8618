// Stand-in for the JSONObject asset (global namespace): reads JSON text through Newtonsoft.Json and gives the
// fields back by key. Only the first JSON value of the text is read, so trailing padding after it is ignored;
// text that is not JSON gives an object with no fields.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
	private readonly JToken token;

	public JSONObject(string text)
	{
		try
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(text));
			reader.DateParseHandling = DateParseHandling.None;
			token = JToken.ReadFrom(reader);
		}
		catch (JsonException)
		{
			token = null;
		}
	}

	private JSONObject(JToken token)
	{
		this.token = token;
	}

	/// <summary>
	/// The field's value, or null when there is no such field.
	/// </summary>
	public JSONObject this[string key]
	{
		get { return HasField(key) ? new JSONObject(token[key]) : null; }
	}

	/// <summary>
	/// The text of a string value, unescaped; null for other values.
	/// </summary>
	public string str
	{
		get { return token != null && token.Type == JTokenType.String ? (string)token : null; }
	}

	/// <summary>
	/// A number value; 0 for other values.
	/// </summary>
	public float n
	{
		get { return token != null && (token.Type == JTokenType.Integer || token.Type == JTokenType.Float) ? (float)token : 0f; }
	}

	public bool HasField(string key)
	{
		JObject obj = token as JObject;
		return obj != null && obj.ContainsKey(key);
	}

	/// <summary>
	/// The value as compact JSON text: a number prints as the number, a string with its quotes.
	/// </summary>
	public override string ToString()
	{
		return token == null ? "null" : token.ToString(Formatting.None);
	}
}
