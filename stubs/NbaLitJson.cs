// Replacement for the game's LitJson fork (instance methods); hands on to LitJson.
namespace NbaLitJson
{
    public class JsonMapper
    {
        public static readonly JsonMapper Instance = new JsonMapper();

        public T ToObject<T>(string json)
        {
            return LitJson.JsonMapper.ToObject<T>(json);
        }

        public string ToJson(object obj)
        {
            return LitJson.JsonMapper.ToJson(obj);
        }
    }
}
