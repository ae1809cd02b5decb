/*
 * Default settings fall into three read-only groups: attribute lists for each kind of object,
 * output rules that exclude attributes or mark them as time spans or dates, and search options.
 * IDefaultSettings joins all three groups and adds progress settings and account-age periods.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    using System.Collections.Generic;
    using System.DirectoryServices;

    public interface IDefaultAttributes
    {
        IEnumerable<string> DefaultAttributesForGenericObject { get; }
        IEnumerable<string> DefaultAttributesForUser { get; }
        IEnumerable<string> DefaultAttributesForGroup { get; }
        IEnumerable<string> DefaultAttributesForComputer { get; }
        IEnumerable<string> DefaultAttributesForPasswordSettingObject { get; }
    }

    public interface IDefaultOutputSettings
    {
        IEnumerable<string> ExcludeAttributes { get; }
        IEnumerable<string> ExcludeAttributesIfNonBaseSearch { get; }
        IEnumerable<string> TimeSpanAttributes { get; }
        IEnumerable<string> DateTimeAttributes { get; }
    }

    public interface IDefaultSearchSettings
    {
        SearchScope SearchScope { get; }
        int SizeLimit { get; }
        int PageSize { get; }
        /// <summary>
        /// This is the snap-in's own WildcardMode enum, where Default and Ldap share the value 0.
        /// </summary>
        WildcardMode WildcardMode { get; }
    }

    public interface IDefaultSettings : IDefaultAttributes, IDefaultOutputSettings, IDefaultSearchSettings
    {
        bool ShowProgress { get; }
        int ProgressThreshold { get; }

        int AccountExpiredPeriod { get; }
        int AccountNotLoggedOnPeriod { get; }
        int PasswordNotChangedPeriod { get; }
    }
}
