using System;

namespace Components.UI.PTZ.Annotations
{
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default combines Access, Assign and fixed-signature instantiation, which is 1 | 2 | 4 =
        /// 7.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        /// <summary>
        /// Only entity marked with attribute considered used
        /// </summary>
        Access = 1,
        /// <summary>
        /// Indicates implicit assignment (e.g. setter marked with attribute)
        /// </summary>
        Assign = 2,
        /// <summary>
        /// Indicates implicit instantiation of a type with fixed constructor signature. 
        /// For example, attribute Required says that all instantiated classes have them
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,
        /// <summary>
        /// Indicates implicit instantiation of a type
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8,
    }
    
    /// <summary>
    /// Specify what is considered to be used implicitly when marked with <c>MeansImplicitUseAttribute</c> or <c>UsedImplicitlyAttribute</c>
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        /// <summary>
        /// Values are bit flags, so WithMembers is 1 | 2 = 3.
        /// </summary>
        Itself = 1,
        /// <summary>
        /// Members of entity marked with attribute are considered used
        /// </summary>
        Members = 2,
        /// <summary>
        /// Entity marked with attribute and all its members considered used
        /// </summary>
        WithMembers = Itself | Members
    }
}
