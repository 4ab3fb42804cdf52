/*
 * Per-type singleton stored as JSON in PlayerPrefs under the type's full name. First access
 * registers LitJson converters and then loads or creates the instance. Save writes it back, and
 * Reset deletes the stored data and drops the instance so the next access starts fresh.
 */
using System;
using System.Text;
using System.Numerics;
using UnityEngine;
using LitJson;

public abstract class SavableSingleton<T>
  where T : SavableSingleton<T>, new()
{
  static T instance;
  public static T Instance
  {
    get
    {
      if (instance == null)
      {
        // BigInteger and decimal are written as strings and parsed back, so large values survive
        // JSON; floats are written as doubles.
        JsonMapper.RegisterExporter<float>((obj, writer) => writer.Write(Convert.ToDouble(obj)));
        JsonMapper.RegisterExporter<decimal>((obj, writer) => writer.Write(Convert.ToString(obj)));
        JsonMapper.RegisterExporter<BigInteger>((obj, writer) => writer.Write(Convert.ToString(obj)));
        JsonMapper.RegisterImporter<double, float>(input => Convert.ToSingle(input));
        JsonMapper.RegisterImporter<int, long>(input => Convert.ToInt64(input));
        JsonMapper.RegisterImporter<string, System.Decimal>(input => Convert.ToDecimal(input));
        JsonMapper.RegisterImporter<string, System.Numerics.BigInteger>(
          input => new System.Numerics.BigInteger(input));
        
        var json = PlayerPrefs.GetString(GetSaveKey());
        if (json.Length > 0)
        {
          instance = JsonMapper.ToObject<T>(json);
        }
        else
        {
          // With no saved JSON, a new instance is created with the type's field defaults.
          instance = new T();
        }
      }

      return instance;
    }
  }

  public void Save()
  {
    PlayerPrefs.SetString(GetSaveKey(), JsonMapper.ToJson(this));
    PlayerPrefs.Save();
  }

  public void Reset()
  {
    PlayerPrefs.DeleteKey(GetSaveKey());
    instance = null;
  }

  static string GetSaveKey()
  {
    return typeof(T).FullName;
  }
}
