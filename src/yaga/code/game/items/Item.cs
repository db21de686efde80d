using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game.items
{

  /// <summary>
  /// The actual logical Item. Don't even think about instantiating Item.
  /// </summary>
  public class Item : SellableItem
  {
    public ItemType Type;
    public Sprite SpineSprite;
    public Sprite UISprite;
    [Strings.YagaProperty(typeof(Strings.CombatMoveNames))]
    public string CombatMoveName = default;
    public bool CannotBeLost = false;
    public bool CanBeEquiped = true;
    public bool CanBeRecovered = true;

    public enum ItemType
    {
        Pickup,     //collectible items (money, health, etc)
        Talisman,   //passive items
        Magic,      //weapon items
        Objective,  //quest items
        Ore,         //upgrade item for weapons
        Enhancement  //up\power tree items
    }
      
      public Sprite SpineSpriteSecondary;

      /// <summary>
      /// Equip, Unequip and PickUp only use the first ItemEffect on this object and do nothing if
      /// there is none.
      /// </summary>
      public void Unequip(Entity target)
      {
          var effect = GetComponent<ItemEffect>();
          if (effect)
          {
              effect.OnUnequip(target);
          }
      }

      public void Equip(Entity target)
      {
          var effect = GetComponent<ItemEffect>();
          if (effect)
          {
              effect.OnEquip(target);
          }
      }

      public void PickUp(Entity target)
      {
          var effect = GetComponent<ItemEffect>();
          if (effect)
          {
              effect.OnPickUp(target);
          }
      }
      
      // If Weaponised then try to return the Hint from the weaponised items desc string
      // else if can't find weaponised hint or its not weaponised, simply return the display hint of the item
      public string GetWeaponisedDisplayHint(string weaponId)
      {
          // The localization key is the weapon id with a leading underscore and ".desc" appended,
          // for example "sword" gives "_sword.desc".
          var weaponisedDisplayHint = GetLocalizedProperty( $"_{weaponId}.desc");
          if( string.IsNullOrEmpty(weaponisedDisplayHint) )
          {
              return DisplayHint;
          }
          return weaponisedDisplayHint;
      }
      
  }
}
