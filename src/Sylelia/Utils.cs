/*
 * Static helpers for the program: a lazily created per-type singleton, a cached unmanaged struct
 * size, reference-identity comparison, binary search driven by a sign-returning predicate,
 * in-place list replacement, array snapshots of collections, byte and word splitting, a CRC-16 and
 * a byte hash, struct/byte-buffer marshalling, array comparison and formatting, and a zero-sum
 * byte checksum. The binary searches all forward to private range overloads that share one loop.
 * The snapshot overloads without offset or count forward to the full forms with offset 0 and the
 * collection's Count. The marshalling methods size their buffers through size_of<T>, whose static
 * constructor computes the size once per struct type; apart from that cache and the singleton
 * instances, nothing keeps state between calls.
 */
namespace Sylelia
{
	using System;
	using System.Text;
	using System.Threading;
	using System.Collections;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;

	public class Utils
	{
		#region Classes and delegates for generalized searching.
		/// <summary>
		/// Lazily creates one T per closed generic type; the static fields are separate for each T,
		/// so Singleton&lt;A&gt; and Singleton&lt;B&gt; hold different instances and different
		/// locks.
		/// </summary>
		public class Singleton<T> where T : class, new()
		{
			protected static T m_instance = null;
			static Object m_lockobj = new Object();
			
			protected Singleton()
			{
			}

			public static T Instance
			{
				get
				{
					// Double-checked creation: the outer test skips the lock once the instance
					// exists, and the inner test stops a second thread that waited on the lock
					// from creating another T.
					if(m_instance == null)
					{
						bool lock_taken = false;
						#pragma warning disable 168
						try { 
							// Monitor.Enter with the ref flag sets lock_taken only if the lock was
							// really acquired, so the finally block exits the monitor only when it
							// holds it.
							Monitor.Enter(m_lockobj, ref lock_taken);
							if(m_instance == null)
							{
								m_instance = new T();
							}
						}
						finally
						{
							if(lock_taken) Monitor.Exit(m_lockobj);
						}
						#pragma warning restore 168
					}
					return m_instance;
				}
			}
		}
		/// <summary>
		/// Caches Marshal.SizeOf for T, which is the unmanaged (marshalled) size, not the managed
		/// size; the buffer helpers below rely on it.
		/// </summary>
		public sealed class size_of<T> where T : struct
		{
			static int m_size;
			static size_of()
			{ m_size = Marshal.SizeOf(typeof(T)); }
			public static int Size
			{ get { return m_size; } }
		}
		/// <summary>
		/// Treats two values as equal only when they are the same object, whatever Equals T
		/// overrides.
		/// </summary>
		public class ReferenceEqualityComparer<T>: IEqualityComparer<T>
		{
			public ReferenceEqualityComparer() {}

			public bool Equals(T x, T y)
			{
				bool result = Object.ReferenceEquals(x, y);
				return result;
			}

			public int GetHashCode(T obj)
			{
				// The hash comes from the object's own GetHashCode, so a null obj throws
				// NullReferenceException.
				return obj.GetHashCode();
			}
		}
		#endregion

		public enum Threestate { True, False, Unknown }
		/// <summary>
		/// The predicate returns a positive value when the sought item lies after _item, zero on a
		/// match and a negative value when it lies before it; the _pos variant also receives the
		/// item's index.
		/// </summary>
		public delegate int compare_predicate<T>( T _item );
		public delegate int compare_predicate_pos<T>( T _item, int _pos );

		/// <summary>
		/// The search returns true when nothing matches and false when a match was found, leaving
		/// it in _found.
		/// </summary>
		public static bool binary_search<T>( IList<T> _list, out T _found, compare_predicate<T> _predicate )
		{ return binary_search(_list, 0, _list.Count - 1, out _found, _predicate); }

		public static bool binary_search<T>( IList<T> _list, out T _found, compare_predicate_pos<T> _predicate )
		{ return binary_search(_list, 0, _list.Count - 1, out _found, _predicate); }

		public static bool binary_search<T>( IList<T> _list, T _item, out T _found ) where T : IComparable<T>
		{
			// The item is compared against each probed element, so the list must be sorted
			// ascending by CompareTo.
			return binary_search(_list, 0, _list.Count - 1, out _found,
				( T _item_in ) => { return _item.CompareTo(_item_in); } );
		}
		private static bool binary_search<T>(IList<T> _list, int _start, int _end, out T _found, compare_predicate<T> _predicate)
		{
			_found = default(T);

			int middle;
			while(true)
			{
			    // Reached when the range is empty: not found, _found stays default(T). An empty
			    // list gives _end = -1 and returns true at once.
			    if(_start > _end) { return true; }

			    middle = (_start + _end) / 2;
				const int EQUAL = 0;
				int result = _predicate(_list[middle]);
			    // With list [1,3,5] and sought 5: range 0..2, middle 1 holds 3, the result is
			    // positive so _start becomes 2; middle 2 matches, the loop breaks and the method
			    // returns false with _found = 5.
			    if(result > EQUAL) { _start = middle + 1; }
			    else if(result == EQUAL) { break; }
			    else { _end = middle - 1; }
			}
			_found = _list[middle];

			return false;
		}
		private static bool binary_search<T>(IList<T> _list, int _start, int _end, out T _found, compare_predicate_pos<T> _predicate)
		{
			_found = default(T);

			int middle;
			while(true)
			{
			    if(_start > _end) { return true; }

			    middle = (_start + _end) / 2;
				const int EQUAL = 0;
				int result = _predicate(_list[middle], middle);
			    if(result > EQUAL) { _start = middle + 1; }
			    else if(result == EQUAL) { break; }
			    else { _end = middle - 1; }
			}
			_found = _list[middle];

			return false;
		}

		public static bool binary_search<T>( T[] _list, out T _found, compare_predicate<T> _predicate )
		{ return binary_search(_list, 0, _list.Length - 1, out _found, _predicate); }

		public static bool binary_search<T>( T[] _list, out T _found, compare_predicate_pos<T> _predicate )
		{ return binary_search(_list, 0, _list.Length - 1, out _found, _predicate); }

		public static bool binary_search<T>( T[] _list, T _item, out T _found ) where T : IComparable<T>
		{
			return binary_search(_list, 0, _list.Length - 1, out _found,
				( T _item_in ) => { return _item.CompareTo(_item_in); } );
		}
		private static bool binary_search<T>(T[] _list, int _start, int _end, out T _found, compare_predicate<T> _predicate)
		{
			_found = default(T);

			int middle;
			while(true)
			{
			    if(_start > _end) { return true; }

			    middle = (_start + _end) / 2;
				const int EQUAL = 0;
				int result = _predicate(_list[middle]);
			    if(result > EQUAL) { _start = middle + 1; }
			    else if(result == EQUAL) { break; }
			    else { _end = middle - 1; }
			}
			_found = _list[middle];

			return false;
		}
		private static bool binary_search<T>(T[] _list, int _start, int _end, out T _found, compare_predicate_pos<T> _predicate)
		{
			_found = default(T);

			int middle;
			while(true)
			{
			    if(_start > _end) { return true; }

			    middle = (_start + _end) / 2;
				const int EQUAL = 0;
				int result = _predicate(_list[middle], middle);
			    if(result > EQUAL) { _start = middle + 1; }
			    else if(result == EQUAL) { break; }
			    else { _end = middle - 1; }
			}
			_found = _list[middle];

			return false;
		}		
		#region Methods for making List sets.
		/// <summary>
		/// Makes _dst hold exactly _src's items in enumeration order, reusing existing slots
		/// instead of clearing, so _dst keeps its identity.
		/// </summary>
		public static void list_set<T>( IList<T> _dst, ICollection<T> _src )
		{
			int index = 0;
			foreach(T item in _src)
			{
				if(_dst.Count > index) _dst[index] = item;
				else _dst.Add(item);
				++index;
			}
			while(index < _dst.Count) _dst.RemoveAt(index);
		}
		public static void list_set( IList _dst, ICollection _src )
		{
			int index = 0;
			foreach(object item in _src)
			{
				if(_dst.Count > index) _dst[index] = item;
				else _dst.Add(item);
				++index;
			}
			while(index < _dst.Count) _dst.RemoveAt(index);
		}
		/// <summary>
		/// The cast picks the non-generic overload; it throws InvalidCastException if _src does not
		/// also implement the non-generic ICollection.
		/// </summary>
		public static void list_set<T>( IList _dst, ICollection<T> _src )
		{ list_set(_dst, (ICollection)_src); }
		public static void list_set<T>( IList<T> _dst, ICollection _src )
		{ list_set((IList)_dst, _src); }
		#endregion
		#region Methods for taking snapshots of collections.
		/// <summary>
		/// The result always has _count slots; when the source runs out first, the remaining slots
		/// keep default(T), e.g. 4 items with offset 2 and count 5 fill slots 0..1 and leave 2..4
		/// default. A negative _count throws when allocating the array.
		/// </summary>
		public static T[] snapshot<T>( ICollection<T> _src, int _offset, int _count )
		{
			T[] list = new T[_count];
			// The index counts every source item, including the skipped ones, so it is shifted
			// back by the offset when storing.
			// With offset 2, count 5 and a source of 10 items, source items 2..6 fill slots 0..4.
			int index = -1;
			foreach(T item in _src)
			{
				++index;
				if(index < _offset) continue;

				// The stop point is measured from the offset, so _count is the number of items
				// taken after the offset.
				if(index - _offset >= _count) break;
				list[index - _offset] = item;
			}
			return list;
		}
		public static T[] snapshot<T>( ICollection<T> _src, int _count )
		{ return snapshot(_src, 0, _count); }
		/// <summary>
		/// For arguments implementing ICollection&lt;T&gt;, C# picks these overloads over the
		/// IEnumerable&lt;T&gt; ones as more specific.
		/// </summary>
		public static T[] snapshot<T>( ICollection<T> _src )
		{ return snapshot(_src, 0, _src.Count); }

		/// <summary>
		/// Skips the first _offset items and takes at most _count. Each item is cast to T and
		/// throws InvalidCastException if it is not a T.
		/// </summary>
		public static T[] snapshot<T, CollectionType>( CollectionType _src, int _offset, int _count ) where CollectionType: ICollection
		{
			T[] list = new T[_count];
			int index = 0;
			foreach(T item in _src)
			{
				// _offset is a local copy, so counting it down does not affect the caller.
				if(_offset > 0) { --_offset; continue; }
				if(index >= _count) break;
				list[index++] = item;
			}
			return list;
		}
		public static T[] snapshot<T, CollectionType>( CollectionType _src, int _count ) where CollectionType: ICollection
		{ return snapshot<T, CollectionType>(_src, 0, _count); }
		public static T[] snapshot<T, CollectionType>( CollectionType _src ) where CollectionType: ICollection
		{ return snapshot<T, CollectionType>(_src, 0, _src.Count); }
		public static object[] snapshot( ICollection _src, int _offset, int _count )
		{
			object[] list = new object[_count];
			int index = 0;
			foreach(object item in _src)
			{
				if(_offset > 0) { --_offset; continue; }
				if(index >= _count) break;
				list[index++] = item;
			}
			return list;
		}
		public static object[] snapshot( ICollection _src, int _count )
		{ return snapshot(_src, 0, _count); }
		public static object[] snapshot( ICollection _src )
		{ return snapshot(_src, 0, _src.Count); }

		/// <summary>
		/// Skips the first _offset items and keeps at most _count items after them, so the result
		/// can be shorter than _count.
		/// </summary>
		public static T[] snapshot<T>( IEnumerable<T> _src, int _offset, int _count )
		{
			// Cannot snapshot more than the supplied count.
			List<T> list = new List<T>();
			// Unlike the ICollection<T> form, the result is only as long as the items actually
			// taken.
			int index = -1;
			foreach(T item in _src)
			{
				++index;
				if(index < _offset) continue;

				if(index - _offset >= _count) break;
				list.Add(item);
			}
			return list.ToArray();
		}
		public static T[] snapshot<T>( IEnumerable<T> _src, int _count )
		{ return snapshot(_src, 0, _count); }
		public static T[] snapshot<T>( IEnumerable<T> _src )
		{
			List<T> list = new List<T>();
			foreach(T item in _src)
			{ list.Add(item); }
			return list.ToArray();
		}
		public static object[] snapshot( IEnumerable _src )
		{
			List<object> list = new List<object>();
			foreach(object item in _src)
			{ list.Add(item); }
			return list.ToArray();
		}

		/// <summary>
		/// Reads from the enumerator's current position to its end and leaves it exhausted; it is
		/// neither reset nor disposed here.
		/// </summary>
		public static T[] snapshot<T>( IEnumerator<T> _src )
		{
			List<T> list = new List<T>();
			while(_src.MoveNext())
			{ list.Add(_src.Current); }
			return list.ToArray();
		}
		#endregion
		#region Methods for doing word-size operations on primitives.
		#region For the primitive ushort and bytes.
		public static byte lo_byte( ushort _word )
		{ return (byte)(_word & 0xFF); }
		public static byte hi_byte( ushort _word )
		{ return (byte)((_word >> 8) & 0xFF); }
		/// <summary>
		/// make_word(0x12, 0x34) gives 0x1234.
		/// </summary>
		public static ushort make_word( byte _hi, byte _lo )
		{ return (ushort)((_hi << 8) | (_lo & 0xFF)); }
		#endregion
		#region For the primitives uint and ushorts.
		public static ushort hi_word( uint _dword )
		{ return (ushort)(((int)(_dword >> 16)) & 0xFFFF); }
		public static ushort lo_word( uint _dword )
		{ return (ushort)(((int)_dword) & 0xFFFF); }
		public static uint make_dword( ushort _wordhi, ushort _wordlo )
		{ return ((uint)_wordhi << 16) | (uint)(_wordlo & 0xFFFF); }
		#endregion
		public static ushort swap_hilo( ushort _word )
		{ return make_word(lo_byte(_word), hi_byte(_word)); }
		/// <summary>
		/// Swaps the two halves and the bytes within each: 0x11223344 becomes 0x44332211.
		/// </summary>
		public static uint swap_endian( uint _dword )
		{ return make_dword(swap_hilo(lo_word(_dword)), swap_hilo(hi_word(_dword))); }
		#endregion
		#region CRC and hashcode methods.
		public static ushort crc16( byte[] _data, int _length )
		{
			// This is the CRC specified by the protocol. It was found online as a CRC calculator.
			// Apparently, this matches many socket protocol implementations.
			// Also, this is the Dallas One-wire CRC (I think).
			ushort crc = (ushort) 0;

			// Do the crc calculation for all bytes in the supplied array.
			for(int index = 0; index < _length; index += 1)
			{
				// Only the first _length bytes count; a _length beyond the array throws
				// IndexOutOfRangeException, and 0 gives crc 0.
				crc = crc16_update(crc, _data[index]);
			}

			return crc;
		}
		/// <summary>
		/// One byte of a reflected CRC-16: the byte is XORed into the low end, then each of 8 right
		/// shifts XORs in 0xA001 when the bit shifted out is 1. Starting from 0, byte 0x01 gives
		/// 0xC0C1.
		/// </summary>
		public static ushort crc16_update( ushort crc, byte val )
		{
			crc ^= val;
			for (byte i = 8; i != 0; i--)
			{
				if ((crc & 1) != 0) crc = (ushort) ((crc >> 1) ^ 0xa001);
				else                crc = (ushort) ((crc >> 1));
			}
			return crc;
		}
		/// <summary>
		/// An empty array hashes to 0. The shift amount is masked to 0..31, and the next shift
		/// position moves by the byte's value modulo 32.
		/// </summary>
		public static int hashcode( byte[] _arr )
		{
			// Apparently there are better methods for doing this (although...).
			uint hash = 0x00000000;
			int offset = 0;
			byte val;
			foreach(byte item in _arr)
			{
				val = item;
				hash ^= (uint)val << (offset * 8 & 0x1F);
				// For bytes below 0x30 the remainder is negative and wraps when cast to uint, so
				// adding it subtracts; for "1" (0x31) the hash becomes 0x31 XOR, then +1 gives
				// 0x32, and offset becomes 17.
				hash += (uint)(((int)val - 0x30) % 0x0A);
				offset = (offset + val) & 0x1F;
			}
			return (int)hash;
		}
		#endregion
		#region Marshalling aids.
		public static T buffer_to_struct<T>( byte[] _buffer ) where T: struct
		{
			// Pinning keeps the garbage collector from moving the array while PtrToStructure reads
			// from its address; it reads size_of<T>.Size bytes, so the buffer must hold that many.
			GCHandle gch = GCHandle.Alloc(_buffer, GCHandleType.Pinned);
			T result = (T)Marshal.PtrToStructure(gch.AddrOfPinnedObject(), typeof(T));
			gch.Free();
			return result;
		}
		public static T buffer_to_struct<T>( byte[] _buffer, int _offset ) where T: struct
		{
			byte[] buffer = new byte[Utils.size_of<T>.Size];
			// Copies just the struct's bytes from _offset; Array.Copy throws ArgumentException
			// when fewer than size_of<T>.Size bytes remain.
			Array.Copy(_buffer, _offset, buffer, 0, buffer.Length);
			GCHandle gch = GCHandle.Alloc(buffer, GCHandleType.Pinned);
			T result = (T)Marshal.PtrToStructure(gch.AddrOfPinnedObject(), typeof(T));
			gch.Free();
			return result;
		}
		public static byte[] struct_to_buffer<T>( ref T _obj ) where T: struct
		{
			byte[] buffer = new byte[Utils.size_of<T>.Size];
			GCHandle gch = GCHandle.Alloc(buffer, GCHandleType.Pinned);
			// The buffer is freshly zeroed, so there is no old structure to release and fDeleteOld
			// is false.
			Marshal.StructureToPtr(_obj, gch.AddrOfPinnedObject(), false);
			gch.Free();
			return buffer;
		}
		public static byte[] struct_to_buffer<T>( T _obj ) where T: struct
		{
			byte[] buffer = new byte[Utils.size_of<T>.Size];
			GCHandle gch = GCHandle.Alloc(buffer, GCHandleType.Pinned);
			Marshal.StructureToPtr(_obj, gch.AddrOfPinnedObject(), false);
			gch.Free();
			return buffer;
		}
		public static T create_struct<T>() where T: struct
		{
			byte[] buffer = new byte[Utils.size_of<T>.Size]; // Actually, you can create the buffer each time. Slower though.
			// Yields T as unmarshalled from size_of<T>.Size zero bytes.
			return buffer_to_struct<T>(buffer);
		}
		#endregion
		#region Methods for comparing arrays.
		public static int array_compare<T>( T[] _array1, T[] _array2 ) where T: IComparable
		{
			// Length decides first, so a shorter array sorts before a longer one: [1,2] against
			// [1,2,3] gives -1. Elements are compared only at equal length, stopping at the first
			// difference.
			int result = _array1.Length - _array2.Length;
			for(int index = 0; result == 0 && index < _array1.Length; index += 1)
			{
				result = _array1[index].CompareTo(_array2[index]);
			}
			return result;
		}

		public static bool arrays_equal<T>( T[] _array1, T[] _array2 ) where T: IComparable
		{ return array_compare(_array1, _array2) == 0; }
		#endregion
		#region Methods for producing string representations of arrays.
		public static string array_toString<T>( T[] _array, string _elementFormat, string _separator, bool _suppressLastSeparator )
		{ return array_toString(_array, _array.Length, _elementFormat, _separator, _suppressLastSeparator, false); }
		public static string array_toString<T>( T[] _array, int _count, string _elementFormat, string _separator, bool _suppressLastSeparator )
		{ return array_toString(_array, _count, _elementFormat, _separator, _suppressLastSeparator, false); }
		/// <summary>
		/// _elementFormat is a composite format such as "{0:X2}"; only the first min(array length,
		/// _count) elements are written. [1,2,3] with "{0}" and "," gives "1,2,3," or, with
		/// suppression, "1,2,3"; reversed it gives "3,2,1,". An empty selection yields "" even
		/// without suppression.
		/// </summary>
		public static string array_toString<T>( T[] _array, int _count, string _elementFormat, string _separator, bool _suppressLastSeparator, bool _reverseElements )
		{
			int getIndex, end, inc;
			int length = Math.Min(_array.Length, _count);
			StringBuilder builder = new StringBuilder(_count * (4 + (_separator ?? "").Length));

			if(length > 0)
			{
				if(_reverseElements)
				{ getIndex = length - 1; end = -1; inc = -1; }
				else
				{ getIndex = 0; end = length; inc = 1; }

				if(getIndex != end)
				{ builder.AppendFormat(_elementFormat, _array[getIndex]); getIndex += inc; }
				while(getIndex != end)
				{
					builder.Append(_separator);
					builder.AppendFormat(_elementFormat, _array[getIndex]);
					getIndex += inc;
				}

				if(!_suppressLastSeparator) builder.Append(_separator);
			}
			return builder.ToString();
		}
		#endregion
		#region Checksums of the panel's data blocks.
		/// <summary>
		/// The panel stores a checksum byte that brings the byte sum of the covered data to 0
		/// modulo 256 (two's complement, as the KDF records do). True when the bytes from _start
		/// up to _count (exclusive) sum to 0 in their low 8 bits.
		/// </summary>
		public static bool CheckChecksumCC( int _start, uint _count, byte[] _data )
		{
			int sum = 0;
			// _count is an exclusive end index, not a length; the int and uint are compared after
			// both widen to long. An empty range sums to 0 and passes. Bytes 0x10 and 0xF0 sum to
			// 0x100, whose low byte is 0, so they pass.
			for(int index = _start; index < _count; index += 1)
			{ sum += _data[index]; }
			return (sum & 0xFF) == 0;
		}
		#endregion
		#region Texts.
		/// <summary>
		/// {0} is the record's ident as a character, {1} the record.
		/// </summary>
		public const string STR_UnbekanntesDatenende = "Unbekanntes Datenende bei \"{0}\" ({1}). Die Bytes werden unverändert mitgeschrieben.";

		/// <summary>
		/// Message texts of the BMZ state read and of the data class input checks. Where the
		/// program's resources hold the message, the text is its resource key (the read looks it up).
		/// </summary>
		public static class Resource1
		{
			public const string SID_DOWNLOAD_POINTERLIST_ERROR = "Fehler beim Herunterladen der Pointerliste!";
			public const string SID_KA_UNGULTIG = "Kenndaten ungültig!";
			public const string SID_POINTERERROR = "ReadBasisDeviceInfo_Error";
			public const string SID_ERROR_POINTER_FLASH = "ReadBasisFlashDeviceInfo_Error";
			public const string SID_READ_BMZ_STATE_ERROR = "Fehler beim Lesen des BMZ-Status!";
			public const string SID_READ_V16_BMZ_US = "ReadBMZState";
			public const string SID_V211_BMZ_US = "ReadBMZStateZ";
			public const string SID_BMZREADONLY_STR = "BMZ-Status schreibgeschützt";
			public const string SID_BMZ_WRITEABLE = "BMZ-Status beschreibbar";
			public const string SID_BMZREADONLY_NEW_STR = "BMZ-Status (neu) schreibgeschützt";
			public const string SID_BMZ_WRITEABLE_NEW = "BMZ-Status (neu) beschreibbar";
			public const string SID_WRONG_CHECKSUM_BOX = "ChecksumBMZStateError";
			public const string SID_WRONG_CHECKSUM_BOX_NEW = "ChecksumBMZStateZError";
			public const string SID_ERROR_KA_BMZ_STATE_BOX = "KennungBMZStateError";
			public const string Fehler__zumViele = "Fehler: zu viele Werte angegeben.";
		}
		#endregion
	}
}
