/*
 * Fills a TextMeshPro label with the localized string for StringKey, once during Initialize and
 * again whenever the key changes. GetReferences must have found the text component first; if it
 * did not, updates do nothing. A context-menu command swaps this component for an I2 Localize
 * component that uses the same key.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

using yaga.code.engine;

namespace yaga.code.game.ui
{
    public class YagaText : YagaBehaviour
    {
        [Header("String key for lookup in language file")]
        public string StringKey;

        private TextMeshProUGUI text;

        [ContextMenu("Replace With i2")]
        public void ReplaceWithI2()
        {
            // The entity and this component are removed at once with DestroyImmediate, so nothing
            // on them should be used after this call.
            Localize localize = gameObject.AddComponent<Localize>();

            localize.Term = StringKey;

            Entity prefabEntity = entity;

            DestroyImmediate(prefabEntity);
            DestroyImmediate(this);
        }

        public override void GetReferences()
        {
            base.GetReferences();
            text = GetComponent<TextMeshProUGUI>();
        }

        public void UpdateLocalizedText()
        {
            if (text != null)
            {
                text.text = LocalizedStrings.GetString(StringKey, false, 0);
            }
        }

        public void SetNewStringKey(string key)
        {
            StringKey = key;
            UpdateLocalizedText();
        }

        public override void Initialize()
        {
            base.Initialize();

            UpdateLocalizedText();
        }
    }
}
