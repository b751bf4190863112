namespace FENROVAN.Annotations {
  using System;

  /// <summary>
  /// Indicates that the marked method has no observable side effects.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, Inherited = true)]
  public sealed class PureAttribute : Attribute {
  }  // class PureAttribute

  /// <summary>
  /// Indicates that the marked parameter receives the name of a parameter of the calling method.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
  public sealed class InvokerParameterNameAttribute : Attribute {
  }

  /// <summary>
  /// Indicates whether the marked element should be localized.
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
  public sealed class LocalizationRequiredAttribute : Attribute {
    /// <summary>
    /// The parameterless form marks the element as requiring localization, so Required is true
    /// unless false is passed explicitly.
    /// </summary>
    public LocalizationRequiredAttribute() : this(true) {
    }

    public LocalizationRequiredAttribute(bool required) {
      Required = required;
    }

    /// <summary>
    /// Set only through the constructors, so each use of the attribute fixes its value in metadata.
    /// </summary>
    public bool Required { get; private set; }
  }

  /// <summary>
  /// Indicates that types marked with the attribute must derive from the given base type.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
  [BaseTypeRequired(typeof(Attribute))]
  public sealed class BaseTypeRequiredAttribute : Attribute {
    /// <summary>
    /// This attribute marks itself with typeof(Attribute), so any class carrying it must be an
    /// attribute; AllowMultiple lets several base types be demanded on one class.
    /// </summary>
    public BaseTypeRequiredAttribute([NotNull] Type baseType) {
      BaseType = baseType;
    }

    [NotNull]
    public Type BaseType { get; private set; }
  }

  /// <summary>
  /// Indicates that a parameter is a path to a file or a folder within a web project.
  /// Path can be relative or absolute, starting from web root (~).
  /// </summary>
  [AttributeUsage (AttributeTargets.Parameter | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
  public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute {
  }

  /// <summary>
  /// Indicates that the marked delegate parameter is invoked within the method call.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
  public sealed class InstantHandleAttribute : Attribute {
  }

  /// <summary>
  /// Indicates that a parameter is a path to a file or a folder within a web project.
  /// Path can be relative or absolute, starting from web root (~).
  /// </summary>
  [AttributeUsage (AttributeTargets.Parameter | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
  public sealed class AspMvcViewAttribute : PathReferenceAttribute {
  }  // class AspMvcViewAttribute

  /// <summary>
  /// Indicates that the marked method builds a string from a format string, like "{0}:{1}".
  /// </summary>
  [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
  public sealed class StringFormatMethodAttribute : Attribute {
    /// <summary>
    /// Initializes new instance of StringFormatMethodAttribute attribute.
    /// </summary>
    /// <param name="formatParameterName">Specifies which parameter is an format string.  For example, String.Format(string, params object[] args).</param>
    public StringFormatMethodAttribute(string formatParameterName) {
      // Holds the parameter's name as text, e.g. "format" for Log(string format, params object[]
      // args), so renaming that parameter needs this argument changed too.
      FormatParameterName = formatParameterName;
    }

    /// <summary>
    /// Gets the name of the format string parameter.
    /// </summary>
    public string FormatParameterName { get; private set; }
  }   // class StringFormatMethodAttribute

  /// <summary>
  /// The format argument is accepted but never stored; each of these assembly-level attributes
  /// keeps its value only in the metadata of the usage, and AllowMultiple lets one assembly list
  /// several location formats.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute {
    public AspMvcAreaMasterLocationFormatAttribute(string format) {
    }
  }

  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute {
    public AspMvcAreaPartialViewLocationFormatAttribute(string format) {
    }
  }

  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute {
    public AspMvcAreaViewLocationFormatAttribute(string format) {
    }
  }

  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcMasterLocationFormatAttribute : Attribute {
    public AspMvcMasterLocationFormatAttribute(string format) {
    }
  }

  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute {
    public AspMvcPartialViewLocationFormatAttribute(string format) {
    }
  }

  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcViewLocationFormatAttribute : Attribute {
    public AspMvcViewLocationFormatAttribute(string format) {
    }
  }

  /// <summary>
  /// Indicates that a parameter is an MVC master page name.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
  public sealed class AspMvcMasterAttribute : Attribute {
  }

  /// <summary>
  /// Indicates that a parameter is an MVC model type.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcModelTypeAttribute : Attribute {
  }

  /// <summary>
  /// These markers carry no state: only their presence on a member or parameter matters.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
  public sealed class AspMvcSupressViewErrorAttribute : Attribute {
  }

  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcDisplayTemplateAttribute : Attribute {
  }

  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcEditorTemplateAttribute : Attribute {
  }

  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcTemplateAttribute : Attribute {
  }

  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
  public sealed class AspMvcActionSelectorAttribute : Attribute {
  }

  /// <summary>
  /// Inherited is true, so an override keeps the mark from the base method.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited = true)]
  public sealed class RazorSectionAttribute : Attribute {
  }

  /// <summary>
  /// Indicates that the marked symbol is used implicitly (reflection, data binding, the host), so it is not unused.
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
  public sealed class UsedImplicitlyAttribute : Attribute {
  }

  /// <summary>
  /// Indicates that the value of the marked element can never be null.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
  public sealed class NotNullAttribute : Attribute {
  }

  /// <summary>
  /// Indicates that a parameter is a path to a file or a folder, relative to BasePath when one is given.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public class PathReferenceAttribute : Attribute {
    public PathReferenceAttribute() {
    }

    public PathReferenceAttribute([PathReference] string basePath) {
      BasePath = basePath;
    }

    public string BasePath { get; private set; }
  }
}
