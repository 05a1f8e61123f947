using UnityEngine.UI;

public static class JsonParser
{
    /// <summary>
    /// JSON 문자열 파싱하는 함수
    /// </summary>
    /// <param name="json">JSON 문자열</param>
    /// <returns>파싱된 JSONNode</returns>
    public static Json.JSONNode Parse(string json)
    {
        // Passes the string on unchanged, so invalid input behaves exactly as JSONNode.Parse does.
        return Json.JSONNode.Parse(json);
    }
}
