/*
 * Declares enum attributes that carry either one label or an array of values (name formats,
 * material indices, material names), plus extension methods that read them from an enum value
 * through the base classes' Get helpers. The array getters pick an element by casting PlayerType
 * to int, so each array must be long enough for every PlayerType value passed in.
 * GetMaterialIndexByMaterialName turns the chosen name into an index into a supplied material
 * array.
 */
using UnityEngine;
using System;


namespace PlayerAvatar
{
  public class PlayerNameFormatAttribute : LabelArrayAttributeBase
  {
    
    public PlayerNameFormatAttribute( params string[] values )
      :base(values)
    {
    }
    
  }

  public class PlayerMaterialIndexAttribute : IntArrayAttributeBase
  {
    
    public PlayerMaterialIndexAttribute( params int[] values )
      :base(values)
    {
    }
    
  }

  public class PlayerMaterialNameAttribute : LabelArrayAttributeBase
  {
    
    public PlayerMaterialNameAttribute( params string[] values )
      :base(values)
    {
    }
    
  }

  public static class PlayerAttributeExtensions
  {
    public static string GetNameFormat(this System.Enum value, PlayerType playerType)
    {
      string[] strs = LabelArrayAttributeBase.Get<PlayerNameFormatAttribute>( value );
      // An index past the array's end throws IndexOutOfRangeException; for example, PlayerType
      // value 2 needs at least three entries.
      return strs[(int)playerType];
    }

    public static int GetMaterialIndex(this System.Enum value, PlayerType playerType)
    {
      int[] idxs = IntArrayAttributeBase.Get<PlayerMaterialIndexAttribute>( value );
      return idxs[(int)playerType];
    }

    public static int GetMaterialIndexByMaterialName(this System.Enum value, PlayerType playerType, Material[] bodyMaterials)
    {
      string[] matNames = LabelArrayAttributeBase.Get<PlayerMaterialNameAttribute>( value );
      string targetName = matNames[(int)playerType];
      int cnt = bodyMaterials.Length;
      for ( int n=0; n<cnt; n++ )
      {
        // This is a case-sensitive substring match where the first hit wins: target "skin" against
        // materials "body_skin" and "skin2" returns 0.
        if ( bodyMaterials[n].name.Contains( targetName ) )  return n;
      }

      // Returns -1 when no material name matches, including when the array is empty.
      return -1;
    }
  }


  public class IdntAttribute : LabelAttributeBase
  {
    public IdntAttribute( string str )
      :base(str)
    {
    }
  }
  public static class IdntAttributeExtensions
  {
    public static string GetIdnt(this System.Enum value)
    {
      return LabelAttributeBase.Get<IdntAttribute>(value);
    }
  }


  public class NameFormatAttribute : LabelAttributeBase
  {
    public NameFormatAttribute( string str )
      :base(str)
    {
    }
  }
  public static class NameFormatAttributeExtensions
  {
    public static string GetNameFormat(this System.Enum value)
    {
      return LabelAttributeBase.Get<NameFormatAttribute>(value);
    }
  }
  

}
