// Stand-in for I2 Localization's Localize component: it writes its term's translation into the text
// of the component beside it (any component with a string `text` property: a TextMeshPro or UI text)
// when enabled, when its Term is set and when the language changes. A term with no translation
// leaves the text as it is.
using System.Reflection;
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        [SerializeField] string mTerm;

        public string Term
        {
            get => mTerm;
            set
            {
                mTerm = value;
                Apply();
            }
        }

        void OnEnable() => Apply();

        internal void Apply()
        {
            string translation = LocalizationManager.GetTranslation(mTerm);
            if (translation == null) return;
            foreach (Component c in GetComponents<Component>())
            {
                PropertyInfo text = c.GetType().GetProperty("text", BindingFlags.Public | BindingFlags.Instance);
                if (text != null && text.PropertyType == typeof(string) && text.CanWrite)
                {
                    text.SetValue(c, translation);
                    return;
                }
            }
        }
    }
}
