/*
 * Writes a list of key-value pairs as a flat JSON object whose values are all strings, for the
 * custom JSON serializer. DeserializeFromJson does nothing, so reading JSON back leaves the list
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Valtanix.Data.Serialization;

namespace Valtanix.TestModules.Plugins.Configuration
{
    [Serializable]
    public class ParametersDictionary : ICustomJsonSerialization
    {
        /// <summary>
        /// Output keeps list order. Duplicate keys are each written.
        /// </summary>
        public List<ConfigParameter> parameterList = new List<ConfigParameter>();

        public string SerializeToJson()
        {
            var result = new StringBuilder();

            result.Append("{");

            for (int i = 0; i < parameterList.Count; i++)
            {
                var parameter = parameterList[i];
                // Null entries and entries with a null or empty key are left out, and they add no
                // comma.
                if (parameter == null || string.IsNullOrEmpty(parameter.key))
                {
                    continue;
                }

                // A length above 1 means a pair already follows the opening brace, so a comma is
                // needed. Example: pairs a=1 and b=2 give {"a":"1","b":"2"}; an empty list gives
                // {}.
                if (result.Length > 1)
                {
                    result.Append(",");
                }

                result.Append("\"");
                // The key is written as it is, and only the value goes through Json.Escape.
                result.Append(parameter.key);
                result.Append("\":\"");
                result.Append(Json.Escape(parameter.value));
                result.Append("\"");
            }

            result.Append("}");

            return result.ToString();
        }

        public void DeserializeFromJson(string data)
        {
        }
    }

    [Serializable]
    public class ConfigParameter
    {
        public string key;
        public string value;
    }
}
