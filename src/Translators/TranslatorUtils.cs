using BMS.DataContracts;
using BMS.MT;

namespace BMS.Translators
{
    /// <summary>
    /// Builds the exchange contracts' identifiers and concepts from business object fields.
    /// </summary>
    public static class TranslatorUtils
    {
        /// <summary>
        /// Builds an identifier with the root field's value as its root and the key field's value as its
        /// extension; null when the key field has no value.
        /// </summary>
        public static Identifier BuildIdentifier<T>(Field<string> rootField, Field<T> keyField)
        {
            if (keyField.Value == null)
            {
                return null;
            }
            return new Identifier() { root = rootField.Value, extension = keyField.Value.ToString() };
        }

        /// <summary>
        /// Builds a concept from its code, code system, code system name and display name fields; null
        /// when the code field has no value.
        /// </summary>
        public static Concept BuildConcept(Field<string> code, Field<string> codeSystem, Field<string> codeSystemName, Field<string> displayName)
        {
            if (code.Value == null)
            {
                return null;
            }
            return new Concept() { code = code.Value, codeSystem = codeSystem.Value, codeSystemName = codeSystemName.Value, displayName = displayName.Value };
        }

        /// <summary>
        /// The text's whole number; null when the text is not one.
        /// </summary>
        public static int? ParseAsInt(string value)
        {
            int result;
            return int.TryParse(value, out result) ? result : (int?)null;
        }
    }
}
