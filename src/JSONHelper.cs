using System.Collections.Generic;
using System.Text.Json;

public class JSONHelper
{
	/// <summary>
	/// The top-level values of a JSON object, each as a string.
	/// </summary>
	public static Dictionary<string, string> ConvertStringToDict(string json)
	{
		Dictionary<string, string> elements = new Dictionary<string, string>();
		using (JsonDocument document = JsonDocument.Parse(json)) {
			foreach (JsonProperty property in document.RootElement.EnumerateObject()) {
				elements[property.Name] = property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : property.Value.GetRawText();
			}
		}
		return elements;
	}
}
