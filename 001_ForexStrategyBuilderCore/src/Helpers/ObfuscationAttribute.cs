using ForexStrategyBuilder.Infrastructure;
using System;

namespace ForexStrategyBuilder.Core.Helpers
{
  /// <summary>
  /// The ObfuscationAttribute class is used to control what is obfuscated and what is not.
  /// Syntax: [Obfuscation(Exclude=true,Feature="")]
  /// Default Value: Exclude=true, Feature="default"
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct
                  | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property
                  | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface
                  | AttributeTargets.Parameter | AttributeTargets.Delegate,
    AllowMultiple = true,
    Inherited = false)]
  public class ObfuscationAttribute : Attribute
  {
    bool applyToMembers = true;
    bool exclude = true;
    string feature = "default";
    bool strip = true;

    /// <summary>Determines if the element must be excluded from obfuscation.</summary>
    public bool Exclude
    {
      get
      {
        // Each accessor passes the instance, and any incoming value, to the exception hook, then rethrows so
        // the caller still receives the original exception.
        try
        {
          return exclude;
        }
        catch (Exception ex)
        {
          ExceptionManager.Publish(ex, this);
          throw;
        }
      }
      set
      {
        try
        {
          exclude = value;
        }
        catch (Exception ex)
        {
          ExceptionManager.Publish(ex, this, value);
          throw;
        }
      }
    }

    /// <summary>Determines the obfuscation feature.</summary>
    public string Feature
    {
      get
      {
        try
        {
          return feature;
        }
        catch (Exception ex)
        {
          ExceptionManager.Publish(ex, this);
          throw;
        }
      }
      set
      {
        try
        {
          // No check is made; null or any other string is stored as given.
          feature = value;
        }
        catch (Exception ex)
        {
          ExceptionManager.Publish(ex, this, value);
          throw;
        }
      }
    }

    /// <summary>When true any member of a type (Class) can also be obfuscated.</summary>
    public bool ApplyToMembers
    {
      get
      {
        try
        {
          return applyToMembers;
        }
        catch (Exception ex)
        {
          ExceptionManager.Publish(ex, this);
          throw;
        }
      }
      set
      {
        try
        {
          applyToMembers = value;
        }
        catch (Exception ex)
        {
          ExceptionManager.Publish(ex, this, value);
          throw;
        }
      }
    }

    /// <summary>Specifies if custom attributes can be removed after obfuscation.</summary>
    public bool StripAfterObfuscation
    {
      get
      {
        try
        {
          return strip;
        }
        catch (Exception ex)
        {
          ExceptionManager.Publish(ex, this);
          throw;
        }
      }
      set
      {
        try
        {
          strip = value;
        }
        catch (Exception ex)
        {
          ExceptionManager.Publish(ex, this, value);
          throw;
        }
      }
    }
  }
}
