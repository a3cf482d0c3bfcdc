/*
 * Implements the JSON helper contract by passing objects and JSON text straight to LitJson's
 * JsonMapper for serialization and typed parsing.
 */
using System;
using Utility.Json;

namespace WeltaVel
{
    class LitJsonHelper : IJsonHelper
    {
        public string ToJson(object obj)
        {
            return LitJson.JsonMapper.ToJson(obj);
        }

        public T ToLitObject<T>(string json)
        {
            return LitJson.JsonMapper.ToObject<T>(json);
        }

        public object ToObject(Type objectType, string json)
        {
            return null;
        }
    }
}
