/*
 * Attribute with a label and value kind fixed by its constructor and an optional settable
 * Description; the event and property classes tag each JSON-stored property with it.
 */
using System;

namespace BeldeVia
{
    // level-editor metadata on the properties that the level JSON stores
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class EditorPropertyAttribute : Attribute
    {
        public EditorPropertyAttribute(string label, EditorPropertyType type)
        {
            Label = label;
            Type = type;
        }

        public string Label { get; private set; }
        public EditorPropertyType Type { get; private set; }
        public string Description { get; set; }
    }
}
