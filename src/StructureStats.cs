/*
 * A UI panel that shows a structure's max HP and description once a structure is assigned, with
 * subclasses overriding the Structure setter to fill type-specific fields. NameValue pairs a name
 * string with a value string.
 */
using UnityEngine;
using UnityEngine.UI;

public struct NameValue
{
    public string name;
    public string value;

    public NameValue(string n, string v)
    {
        name = n;
        value = v;
    }
}

public class StructureStats : MonoBehaviour
{
    public Text hpField;
    public Text description;

    protected Structure structure;

    public virtual Structure Structure
    {
        get
        {
            return structure;
        }
        set
        {
            structure = value;

            // Assigning null clears the reference but leaves the text fields as they were.
            if (structure != null)
            {
                Health health = structure.GetComponent<Health>();
                hpField.text = health.maxHealth + " Max HP";
                description.text = structure.description;
            }
        }
    }
}
