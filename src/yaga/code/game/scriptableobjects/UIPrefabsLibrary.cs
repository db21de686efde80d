/*
 * Holds references to UI prefab templates for notifications, charm displays and magic items,
 * assigned in the inspector.
 */
using UnityEngine;

namespace yaga.code.game.scriptableobjects
{
    [System.Serializable]
    public class UIPrefabsLibrary : ScriptableObject
    {
        /// <summary>
        /// UI Elements
        /// </summary>
        public GameObject DefaultNotificationTemplate;
        public GameObject ReputationModifiedNotificationTemplate;
        public GameObject BabaYagaInfluenceNotificationTemplate;
        public GameObject BadLuckNotificationTemplate;

        public GameObject CharmDisplayTemplateBig;
        public GameObject CharmDisplayTemplateSmall;
        public GameObject MagicItemTemplate;
    }
}
