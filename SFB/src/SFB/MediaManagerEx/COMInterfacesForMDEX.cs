/*
 * Declares managed views of COM interfaces for reading network location details, querying and
 * setting platform properties, reading player source information, and reading or editing property
 * collections and session data. The types hold no logic: every member is an InternalCall that the
 * runtime routes through COM interop to the native object behind the reference. Property
 * collections hand out IMediaPropertyEx items, and IMediaPlatformPropertiesEx.UpdateProperties
 * takes a writable collection, so the collection and item interfaces work together. Strings cross
 * as BSTRs and object values as VARIANTs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
	/// <summary>
	/// ComImport with TypeIdentifier makes the runtime treat this interface as equivalent to any
	/// embedded interface with the same Guid, so the Guid must match the native one exactly.
	/// Because it is IUnknown-based, calls bind by vtable slot in declaration order, and reordering
	/// or inserting members would call the wrong native method.
	/// </summary>
	[ComImport]
	[Guid("2438DAA8-FE42-40CA-845F-69AE7F5FAC80")]
	[TypeIdentifier]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMediaPlatformLocationInfoEx
	{
		[DispId(1610678272)]
		MM_EX_MEDIA_LOCATION_NETWORK_TYPE NetworkType
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		[DispId(1610678273)]
		string IPv4Address
		{
			// BStr marshalling turns the returned BSTR into a managed string and releases the
			// native buffer.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1610678274)]
		string MACAddress
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1610678275)]
		string SubnetMask
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// Only the string crosses the boundary, so any decoding is left to the caller.
		/// </summary>
		[DispId(1610678276)]
		string Base64EncodedLLDPChassisID
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1610678277)]
		string Base64EncodedLLDPPortID
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1610678278)]
		string FirstHopIPv4Address
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1610678279)]
		string FirstHopMACAddress
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1610678280)]
		string BSSID
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
	}

	[ComImport]
	[Guid("EBD18B64-BC57-4A58-8397-AB4CD9DBF711")]
	[TypeIdentifier]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMediaPlatformPropertiesEx
	{
		/// <summary>
		/// The VARIANT that comes back is unpacked into a managed object whose runtime type depends
		/// on what the native side stored, so callers must check or cast it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void QueryProperty([In] MM_EX_PLATFORM_PROPERTY enPropertyId, [MarshalAs(UnmanagedType.Struct)] out object pvPropertyValue);

		/// <summary>
		/// The managed value is packed into a VARIANT, and its managed type decides the VARIANT
		/// type the native side receives.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetProperty([In] MM_EX_PLATFORM_PROPERTY enPropertyId, [MarshalAs(UnmanagedType.Struct), In] object vPropertyValue);

		/// <summary>
		/// Takes the writable collection interface, so a reference typed only as the read-only
		/// collection cannot be passed.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void UpdateProperties([MarshalAs(UnmanagedType.Interface), In] IMediaPropertyCollectionEx pVal);
	}

	[ComImport]
	[Guid("B5009E5B-9C57-4D4B-B195-207B8C9C58EA")]
	[TypeIdentifier]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMediaPlayerDeviceInfoEx
	{
		[DispId(1610678272)]
		string FileSourcePath
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1610678273)]
		uint Duration
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
	}

	/// <summary>
	/// With no InterfaceType attribute this uses the default dual layout, so its vtable starts with
	/// the IDispatch methods. COM interop does not place inherited members in a derived interface's
	/// vtable, so the base members are redeclared with new ahead of the added ones; they must stay
	/// first and in the base interface's order.
	/// </summary>
	[ComImport]
	[Guid("3659BFE4-E728-48F6-BC5E-C27FC057D822")]
	[TypeIdentifier]
	public interface IMediaPropertyCollectionEx : IMediaReadOnlyPropertyCollectionEx
	{
		[DispId(1610743808)]
		new int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743808)]
			get;
		}

		[DispId(0)]
		new object this[[In] int Index]
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		/// <summary>
		/// SpecialName marks this as the accessor of a parameterized native property, which C#
		/// cannot declare, so it is called as an ordinary method with the property id.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1610874880)]
		[return: MarshalAs(UnmanagedType.Interface)]
		new IMediaPropertyEx get_Property([In] int lPropertyId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610874881)]
		new bool IsPropertySet([In] int lPropertyId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1610874882)]
		[return: MarshalAs(UnmanagedType.Interface)]
		new IMediaPropertyEx get_NamedProperty([MarshalAs(UnmanagedType.BStr), In] string bstrPropertyId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610874883)]
		new bool IsNamedPropertySet([MarshalAs(UnmanagedType.BStr), In] string bstrPropertyName);

		/// <summary>
		/// Returns the property object for the added id, so the caller can work with it without a
		/// second lookup.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610940416)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IMediaPropertyEx AddProperty([In] int lPropertyId, [MarshalAs(UnmanagedType.Struct), In] object vValue);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610940417)]
		void RemoveProperty([In] int lPropertyId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610940418)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IMediaPropertyEx AddNamedProperty([MarshalAs(UnmanagedType.BStr), In] string bstrPropertyName, [MarshalAs(UnmanagedType.Struct), In] object vValue);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610940419)]
		void RemoveNamedProperty([MarshalAs(UnmanagedType.BStr), In] string bstrPropertyId);
	}

	/// <summary>
	/// Value moves a VARIANT, StringValue, NumericValue and BoolValue move plain types, and
	/// ObjectValue moves a bare interface pointer.
	/// </summary>
	[ComImport]
	[Guid("90A38E09-53EA-409D-9F9A-C75634FFE86D")]
	[TypeIdentifier]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMediaPropertyEx
	{
		[DispId(1610678272)]
		int Id
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		[DispId(1610678273)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1610678274)]
		object Value
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: MarshalAs(UnmanagedType.Struct)]
			[param: In]
			set;
		}

		[DispId(1610678276)]
		string StringValue
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}

		[DispId(1610678278)]
		int NumericValue
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}

		[DispId(1610678280)]
		bool BoolValue
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}

		/// <summary>
		/// Marshalled as a raw IUnknown, so the getter yields a runtime callable wrapper that must
		/// be cast to a specific COM interface before use.
		/// </summary>
		[DispId(1610678282)]
		object ObjectValue
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IUnknown)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: MarshalAs(UnmanagedType.IUnknown)]
			[param: In]
			set;
		}
	}

	/// <summary>
	/// Read-only base of IMediaPropertyCollectionEx, offering lookups by numeric id or by name with
	/// no add or remove. It is also dual by default and redeclares Count and the indexer with new
	/// to fix their vtable positions.
	/// </summary>
	[ComImport]
	[Guid("F8D0E46A-7AB3-4C91-BD0D-1D21E093CF3E")]
	[TypeIdentifier]
	public interface IMediaReadOnlyPropertyCollectionEx : IMediaCollectionEx
	{
		[DispId(1610743808)]
		new int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743808)]
			get;
		}

		[DispId(0)]
		new object this[[In] int Index]
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1610874880)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IMediaPropertyEx get_Property([In] int lPropertyId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610874881)]
		bool IsPropertySet([In] int lPropertyId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1610874882)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IMediaPropertyEx get_NamedProperty([MarshalAs(UnmanagedType.BStr), In] string bstrPropertyId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610874883)]
		bool IsNamedPropertySet([MarshalAs(UnmanagedType.BStr), In] string bstrPropertyName);
	}

	/// <summary>
	/// Each of its four members is a string that can be both read and written, marshalled as a BSTR
	/// in both directions.
	/// </summary>
	[ComImport]
	[Guid("926D8295-6888-46AF-93E3-CD767AB96868")]
	[TypeIdentifier]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMediaSessionDataEx
	{
		[DispId(1610678272)]
		string ContentId
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}

		[DispId(1610678274)]
		string ContentType
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}

		[DispId(1610678276)]
		string MsAcceptedContentId
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}

		[DispId(1610678278)]
		string DataBlob
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}
	}
}
