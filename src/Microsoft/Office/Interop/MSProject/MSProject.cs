/*
 * Declares the part of Project's COM object model the add-in reaches: Application leads to the
 * active Project, whose Tasks hold Task objects linked through TaskDependencies, and to calendars,
 * walked as Calendar, Years, Months and Days or through WeekDays and their Shift. Collections that
 * declare GetEnumerator enumerate through a custom marshaler that wraps the COM enumerator as an
 * IEnumerator. New tasks are reported through ProjectTaskNew, which Application exposes by
 * deriving from _EProjectApp2_Event. The enums give the integer values Project expects for
 * constraints, calendar exceptions, duration units, link types and weekdays.
 */
namespace Microsoft.Office.Interop.MSProject
{
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Embedded COM interop types: only the members the add-in calls are declared, each bound to
    /// Project by its DispId. The interfaces, and the enums their members take, carry no
    /// TypeIdentifier, so that other assemblies, such as a stand-in for Project, can implement them.
    /// </summary>
    [Guid("000C0C43-0000-0000-C000-000000000046"), DefaultMember("Name")]
    [ComImport]
    public interface Calendar
    {
        /// <summary>
        /// DispId 0 makes Name the default member, matching the DefaultMember attribute; it can be
        /// read and renamed.
        /// </summary>
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Years, WeekDays and Exceptions are the calendar's three ways in: by date, by weekday, or
        /// as exceptions added with a recurrence.
        /// </summary>
        [DispId(222298127)]
        Years Years { [MethodImpl(MethodImplOptions.InternalCall), DispId(222298127)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(222298128)]
        WeekDays WeekDays { [MethodImpl(MethodImplOptions.InternalCall), DispId(222298128)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(222298144)]
        Exceptions Exceptions { [MethodImpl(MethodImplOptions.InternalCall), DispId(222298144)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// Only the enumerator is declared, so calendars can be looped over but not looked up by name
    /// through this interface.
    /// </summary>
    [DefaultMember("Item"), Guid("000C0C44-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Calendars : IEnumerable
    {
        /// <summary>
        /// new hides IEnumerable.GetEnumerator, so foreach on a Calendars variable binds to this
        /// member and its marshaler, which wraps the COM enumerator as an IEnumerator.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [DefaultMember("Name"), Guid("000C0C52-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Day
    {
        /// <summary>
        /// The value is boxed and sent to Project as a VARIANT; with no getter, whether the day is
        /// working can't be read back here.
        /// </summary>
        object Working { [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [Guid("000C0C51-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Days : IEnumerable
    {
        /// <summary>
        /// Index is passed as a VARIANT, so any boxed value reaches Project; which values Project
        /// accepts isn't checked on this side.
        /// </summary>
        [DispId(0)]
        Day this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// Inside this namespace the name Exception resolves to this interface, not System.Exception,
    /// so a catch clause written here has to name System.Exception in full.
    /// </summary>
    [Guid("936F4D59-007B-4F7B-8932-90A40FC44391"), DefaultMember("Name")]
    [ComImport]
    public interface Exception
    {
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [param: MarshalAs(UnmanagedType.BStr), In] set; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void Delete();
    }

    [DefaultMember("Item"), Guid("9DBAEC97-ADA1-4488-8845-818E734F182E")]
    [ComImport]
    public interface Exceptions : IEnumerable
    {
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// Only Type and Start are required; each optional object a C# caller leaves out is passed
        /// as Type.Missing, which Project reads as not given, and Type takes a PjExceptionType such
        /// as pjDaily (1).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfff6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Exception Add([In] PjExceptionType Type, [In, MarshalAs(UnmanagedType.Struct)] object Start, [MarshalAs(UnmanagedType.Struct), In, Optional] object Finish, [MarshalAs(UnmanagedType.Struct), Optional, In] object Occurrences, [Optional, MarshalAs(UnmanagedType.Struct), In] object Name, [In, MarshalAs(UnmanagedType.Struct), Optional] object Period, [MarshalAs(UnmanagedType.Struct), Optional, In] object DaysOfWeek, [MarshalAs(UnmanagedType.Struct), Optional, In] object MonthPosition, [In, Optional, MarshalAs(UnmanagedType.Struct)] object MonthItem, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Month, [Optional, MarshalAs(UnmanagedType.Struct), In] object MonthDay);
    }

    [DefaultMember("Name"), Guid("000C0C4D-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Month
    {
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(10)]
        Days Days { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [Guid("000C0C4C-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Months : IEnumerable
    {
        [DispId(0)]
        Month this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// The host application; ProjectTaskNew comes from its event source, _EProjectApp2.
    /// </summary>
    [Guid("00020AFF-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Application : _EProjectApp2_Event
    {
        /// <summary>
        /// Read from Project at each access, so it follows whichever project is active at that
        /// moment; the per-job paths in ConfigObraUnidadeService depend on this.
        /// </summary>
        [DispId(5002)]
        Project ActiveProject { [MethodImpl(MethodImplOptions.InternalCall), DispId(5002)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(5083)]
        Calendars GlobalBaseCalendars { [MethodImpl(MethodImplOptions.InternalCall), DispId(5083)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// FromName is optional and, when left out, is passed as Type.Missing; the bool result
        /// comes straight from Project.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(618)]
        bool BaseCalendarCreate([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, Optional, MarshalAs(UnmanagedType.Struct)] object FromName);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(619)]
        bool BaseCalendarDelete([In, MarshalAs(UnmanagedType.BStr)] string Name);

        [DispId(5020)]
        string Version { [MethodImpl(MethodImplOptions.InternalCall), DispId(5020)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// Dispatch-only source interface: Project raises events on it through Invoke by DispId, so
    /// DispId 26 has to stay as is for ProjectTaskNew to arrive.
    /// </summary>
    [Guid("5066D7C4-1ED7-48C4-ACE7-299E109D368C"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _EProjectApp2
    {
        /// <summary>
        /// ID is the new task's UniqueID, not its row ID.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(26)]
        void ProjectTaskNew([In, MarshalAs(UnmanagedType.Interface)] Project pj, [In] int ID);
    }

    /// <summary>
    /// Pairs this managed event interface with _EProjectApp2 as its source.
    /// </summary>
    [ComEventInterface(typeof(_EProjectApp2), typeof(object))]
    public interface _EProjectApp2_Event
    {
        event _EProjectApp2_ProjectTaskNewEventHandler ProjectTaskNew;
    }

    /// <summary>
    /// Parameters mirror _EProjectApp2.ProjectTaskNew one for one; pj is the project that received
    /// the task.
    /// </summary>
    public delegate void _EProjectApp2_ProjectTaskNewEventHandler(Project pj, int ID);

    /// <summary>
    /// Calendar is only read here: the project's own calendar is never replaced.
    /// </summary>
    [Guid("00020B00-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Project
    {
        [DispId(1)]
        Tasks Tasks { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(65524)]
        Application Application { [MethodImpl(MethodImplOptions.InternalCall), DispId(65524)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(10)]
        Calendars BaseCalendars { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(51)]
        Calendar Calendar { [MethodImpl(MethodImplOptions.InternalCall), DispId(51)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// ProjectStart is a VARIANT both ways: reads return a boxed value and writes accept one.
        /// </summary>
        [DispId(7)]
        object ProjectStart { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        /// <summary>
        /// Number1 and Number2 are plain doubles, unlike the VARIANT-typed members, so they need no
        /// boxing.
        /// </summary>
        [DispId(187)]
        double Number1 { [MethodImpl(MethodImplOptions.InternalCall), DispId(187)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(187)] [param: In] set; }

        [DispId(188)]
        double Number2 { [MethodImpl(MethodImplOptions.InternalCall), DispId(188)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(188)] [param: In] set; }

        /// <summary>
        /// Text1 to Text3 hold the integration URL, API user and API password read by
        /// ConfigAppService.RecuperaDadosDeConfiguracao; an empty Text1 sends it to the settings,
        /// and Text1 also names the first folder of ConfigObraUnidadeService's per-job path.
        /// </summary>
        [DispId(151)]
        string Text1 { [MethodImpl(MethodImplOptions.InternalCall), DispId(151)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(151)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(154)]
        string Text2 { [MethodImpl(MethodImplOptions.InternalCall), DispId(154)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(154)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(157)]
        string Text3 { [MethodImpl(MethodImplOptions.InternalCall), DispId(157)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(157)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }

    /// <summary>
    /// Count and the enumerator are all that is declared; with no indexer, a task is found by
    /// looping.
    /// </summary>
    [DefaultMember("Item"), Guid("000C0C40-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Tasks : IEnumerable
    {
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        /// <summary>
        /// Both arguments are optional VARIANTs, so Add() alone is a valid call; the new Task is
        /// returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfff6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Task Add([In, Optional, MarshalAs(UnmanagedType.Struct)] object Name, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Before);

        [DispId(65525)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(65525)] get; }
    }

    /// <summary>
    /// UniqueID never changes for a task; ID is its row and changes as rows are added or removed.
    /// </summary>
    [Guid("000C0C3F-0000-0000-C000-000000000046"), DefaultMember("UniqueID")]
    [ComImport]
    public interface Task
    {
        /// <summary>
        /// DispId 0 makes UniqueID the default member, in line with DefaultMember("UniqueID").
        /// </summary>
        [DispId(0)]
        int UniqueID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] get; }

        [DispId(188743703)]
        int ID { [MethodImpl(MethodImplOptions.InternalCall), DispId(188743703)] get; }

        [DispId(188743694)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(188743694)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(188743694)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(188744014)]
        string Text28 { [MethodImpl(MethodImplOptions.InternalCall), DispId(188744014)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(188744014)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(188744016)]
        string Text30 { [MethodImpl(MethodImplOptions.InternalCall), DispId(188744016)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(188744016)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Manual and ConstraintType below are write-only VARIANTs, like Day.Working, so they can
        /// be set but not read back here.
        /// </summary>
        [DispId(188744960)]
        object Manual { [MethodImpl(MethodImplOptions.InternalCall), DispId(188744960)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        /// <summary>
        /// Start, Finish and PercentComplete come back boxed in object, so callers must unbox or
        /// convert them to the type they expect.
        /// </summary>
        [DispId(188743715)]
        object Start { [MethodImpl(MethodImplOptions.InternalCall), DispId(188743715)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(188743715)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(188743716)]
        object Finish { [MethodImpl(MethodImplOptions.InternalCall), DispId(188743716)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(188743716)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(188743712)]
        object PercentComplete { [MethodImpl(MethodImplOptions.InternalCall), DispId(188743712)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(188743712)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        /// <summary>
        /// Duration is read-only here; of the timing members only Start, Finish and PercentComplete
        /// can be written.
        /// </summary>
        [DispId(188743709)]
        object Duration { [MethodImpl(MethodImplOptions.InternalCall), DispId(188743709)] [return: MarshalAs(UnmanagedType.Struct)] get; }

        /// <summary>
        /// OutlineLevel, OutlineParent and OutlineChildren give the task's place in the outline;
        /// OutlineChildren returns a Tasks collection, so it loops like the project's.
        /// </summary>
        [DispId(188743765)]
        short OutlineLevel { [MethodImpl(MethodImplOptions.InternalCall), DispId(188743765)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(188743765)] [param: In] set; }

        [DispId(188743918)]
        Task OutlineParent { [MethodImpl(MethodImplOptions.InternalCall), DispId(188743918)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(188743817)]
        Tasks OutlineChildren { [MethodImpl(MethodImplOptions.InternalCall), DispId(188743817)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Predecessors is a read-only string here; links are added through TaskDependencies.Add
        /// instead.
        /// </summary>
        [DispId(188744070)]
        string Predecessors { [MethodImpl(MethodImplOptions.InternalCall), DispId(188744070)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// A boxed PjConstraint is sent by its integer value, for example pjSNET as 4.
        /// </summary>
        [DispId(188743697)]
        object ConstraintType { [MethodImpl(MethodImplOptions.InternalCall), DispId(188743697)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(188744125)]
        TaskDependencies TaskDependencies { [MethodImpl(MethodImplOptions.InternalCall), DispId(188744125)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(188743916)]
        void Delete();
    }

    /// <summary>
    /// Add's Type defaults to pjFinishToStart through DefaultParameterValue, so Add(from) creates a
    /// finish-to-start link; Lag is an optional VARIANT passed as Type.Missing when left out.
    /// </summary>
    [DefaultMember("Item"), Guid("A7C6ACB1-58C6-11D2-AE5A-00C04FB6F701")]
    [ComImport]
    public interface TaskDependencies : IEnumerable
    {
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfff6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        TaskDependency Add([In, MarshalAs(UnmanagedType.Interface)] Task From, [In, Optional, DefaultParameterValue(PjTaskLinkType.pjFinishToStart)] PjTaskLinkType Type, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Lag);
    }

    /// <summary>
    /// Every member is read-only: From, Type and Lag only describe an existing link.
    /// </summary>
    [Guid("A7C6ACB0-58C6-11D2-AE5A-00C04FB6F701")]
    [ComImport]
    public interface TaskDependency
    {
        [DispId(2)]
        Task From { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(4)]
        PjTaskLinkType Type { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] get; }

        [DispId(5)]
        object Lag { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.Struct)] get; }
    }

    /// <summary>
    /// WeekDays both enumerates, with its own GetEnumerator, and indexes by a VARIANT.
    /// </summary>
    [Guid("000C0C4E-0000-0000-C000-000000000046")]
    [ComImport]
    public interface WeekDays : IEnumerable
    {
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        [DispId(0)]
        WeekDay this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [Guid("000C0C4F-0000-0000-C000-000000000046")]
    [ComImport]
    public interface WeekDay
    {
        /// <summary>
        /// Set-only and typed as object, as Day's.
        /// </summary>
        [DispId(5)]
        object Working { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        /// <summary>
        /// Shift1 is the only shift reachable from a weekday here; its Start and Finish are
        /// write-only VARIANTs.
        /// </summary>
        [DispId(2)]
        Shift Shift1 { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [Guid("000C0C50-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Shift
    {
        [DispId(1)]
        object Start { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(2)]
        object Finish { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
    }

    /// <summary>
    /// Years is the first step of Calendar.Years[...].Months[...].Days[...], each index passed as a
    /// VARIANT.
    /// </summary>
    [Guid("000C0C4A-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Years : IEnumerable
    {
        [DispId(0)]
        Year this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [Guid("000C0C4B-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Year
    {
        [DispId(10)]
        Months Months { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// Members are listed out of numeric order; each explicit value, from pjASAP 0 to pjFNLT 7, is
    /// what Project receives, so the listing order has no effect.
    /// </summary>
    [TypeIdentifier("a7107640-94df-1068-855e-00dd01075445", "Microsoft.Office.Interop.MSProject.PjConstraint"), Guid("F2E1A4E0-67F5-11CF-A5A5-00AA004CCFE1")]
    public enum PjConstraint
    {
        pjASAP = 0,
        pjMFO = 3,
        pjMSO = 2,
        pjSNET = 4,
        pjSNLT = 5,
        pjFNLT = 7,
        pjFNET = 6,
        pjALAP = 1
    }

    /// <summary>
    /// Values 1 to 7 choose the kind of exception passed as Exceptions.Add's Type.
    /// </summary>
    [Guid("376D979B-21CB-4699-9D08-E07F87B1085A")]
    public enum PjExceptionType
    {
        pjDaily = 1,
        pjYearlyMonthDay = 2,
        pjYearlyPositional = 3,
        pjMonthlyMonthDay = 4,
        pjMonthlyPositional = 5,
        pjWeekly = 6,
        pjDayCount = 7
    }

    /// <summary>
    /// Each estimated unit is its base unit plus 32: pjDays 7 gives pjDaysEstimated 39, and
    /// pjElapsedMonths 12 gives pjElapsedMonthsEstimated 44.
    /// </summary>
    [TypeIdentifier("a7107640-94df-1068-855e-00dd01075445", "Microsoft.Office.Interop.MSProject.PjFormatUnit"), Guid("7DA634F0-9223-11CF-982C-00AA00322803")]
    public enum PjFormatUnit
    {
        pjMinutes = 3,
        pjElapsedMinutes = 4,
        pjHours = 5,
        pjElapsedHours = 6,
        pjDays = 7,
        pjElapsedDays = 8,
        pjWeeks = 9,
        pjElapsedWeeks = 10,
        pjMonths = 11,
        pjElapsedMonths = 12,
        pjMinutesEstimated = 35,
        pjElapsedMinutesEstimated = 36,
        pjHoursEstimated = 37,
        pjElapsedHoursEstimated = 38,
        pjDaysEstimated = 39,
        pjElapsedDaysEstimated = 40,
        pjWeeksEstimated = 41,
        pjElapsedWeeksEstimated = 42,
        pjMonthsEstimated = 43,
        pjElapsedMonthsEstimated = 44
    }

    /// <summary>
    /// The numbers, not the names, are sent to Project and come back from TaskDependency.Type.
    /// </summary>
    [Guid("4F795040-9231-11CF-982C-00AA00322803")]
    public enum PjTaskLinkType
    {
        pjFinishToFinish = 0,
        pjFinishToStart = 1,
        pjStartToFinish = 2,
        pjStartToStart = 3
    }

    /// <summary>
    /// Numbered from 1 on Sunday, while System.DayOfWeek starts at 0 on Sunday, so converting adds
    /// one: DayOfWeek.Monday (1) becomes pjMonday (2).
    /// </summary>
    [TypeIdentifier("a7107640-94df-1068-855e-00dd01075445", "Microsoft.Office.Interop.MSProject.PjWeekday"), Guid("F0985230-923C-11CF-982C-00AA00322803")]
    public enum PjWeekday
    {
        pjSunday = 1,
        pjMonday = 2,
        pjTuesday = 3,
        pjWednesday = 4,
        pjThursday = 5,
        pjFriday = 6,
        pjSaturday = 7
    }
}
