namespace Microsoft.Office.Interop.MSProject
{
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Embedded COM interop types: only the members the add-in calls are declared, each bound to
    /// Project by its DispId.
    /// </summary>
    [Guid("000C0C43-0000-0000-C000-000000000046"), TypeIdentifier, DefaultMember("Name")]
    [ComImport]
    public interface Calendar
    {
        /// <summary>
        /// DispId 0 makes Name the default member, matching DefaultMember("Name").
        /// </summary>
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(222298127)]
        Years Years { [MethodImpl(MethodImplOptions.InternalCall), DispId(222298127)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(222298128)]
        WeekDays WeekDays { [MethodImpl(MethodImplOptions.InternalCall), DispId(222298128)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(222298144)]
        Exceptions Exceptions { [MethodImpl(MethodImplOptions.InternalCall), DispId(222298144)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [DefaultMember("Item"), TypeIdentifier, Guid("000C0C44-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Calendars : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the COM enumerator slot; the custom marshaler turns it into a .NET
        /// IEnumerator so foreach works.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [TypeIdentifier, DefaultMember("Name"), Guid("000C0C52-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Day
    {
        /// <summary>
        /// Set-only and typed as object because the COM side takes a VARIANT; reading it is not
        /// declared here.
        /// </summary>
        object Working { [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [Guid("000C0C51-0000-0000-C000-000000000046"), TypeIdentifier]
    [ComImport]
    public interface Days : IEnumerable
    {
        /// <summary>
        /// The index is a VARIANT, so a number or a name can be passed.
        /// </summary>
        [DispId(0)]
        Day this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [TypeIdentifier, Guid("936F4D59-007B-4F7B-8932-90A40FC44391"), DefaultMember("Name")]
    [ComImport]
    public interface Exception
    {
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [param: MarshalAs(UnmanagedType.BStr), In] set; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void Delete();
    }

    [DefaultMember("Item"), Guid("9DBAEC97-ADA1-4488-8845-818E734F182E"), TypeIdentifier]
    [ComImport]
    public interface Exceptions : IEnumerable
    {
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// Only Type and Start are required; the optional VARIANT parameters after them may be left
        /// out, and their meaning depends on the PjExceptionType given.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfff6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Exception Add([In] PjExceptionType Type, [In, MarshalAs(UnmanagedType.Struct)] object Start, [MarshalAs(UnmanagedType.Struct), In, Optional] object Finish, [MarshalAs(UnmanagedType.Struct), Optional, In] object Occurrences, [Optional, MarshalAs(UnmanagedType.Struct), In] object Name, [In, MarshalAs(UnmanagedType.Struct), Optional] object Period, [MarshalAs(UnmanagedType.Struct), Optional, In] object DaysOfWeek, [MarshalAs(UnmanagedType.Struct), Optional, In] object MonthPosition, [In, Optional, MarshalAs(UnmanagedType.Struct)] object MonthItem, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Month, [Optional, MarshalAs(UnmanagedType.Struct), In] object MonthDay);
    }

    [DefaultMember("Name"), TypeIdentifier, Guid("000C0C4D-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Month
    {
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(10)]
        Days Days { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [Guid("000C0C4C-0000-0000-C000-000000000046"), TypeIdentifier]
    [ComImport]
    public interface Months : IEnumerable
    {
        [DispId(0)]
        Month this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// The members are listed out of numeric order; the explicit values, not the order, have to
    /// match Project's constants.
    /// </summary>
    [TypeIdentifier("a7107640-94df-1068-855e-00dd01075445", "Microsoft.Office.Interop.MSProject.PjConstraint"), Guid("F2E1A4E0-67F5-11CF-A5A5-00AA004CCFE1")]
    public enum PjConstraint
    {
        /// <summary>
        /// 0 is the default, so a constraint left unset reads as pjASAP.
        /// </summary>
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
    /// The values start at 1, so default(PjExceptionType) is 0 and names no member.
    /// </summary>
    [Guid("376D979B-21CB-4699-9D08-E07F87B1085A"), TypeIdentifier("a7107640-94df-1068-855e-00dd01075445", "Microsoft.Office.Interop.MSProject.PjExceptionType")]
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
}
