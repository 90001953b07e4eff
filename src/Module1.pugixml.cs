/*
 * Provides thin static wrappers over pugixml types and native std containers, working on raw
 * pointers. An XML node or text handle is treated as one pointer-sized word: zero means a null
 * node, and copying that word shares the node. ConvertBuffer and GetWriteEncoding route by
 * encoding: ConvertBuffer picks one conversion helper for each supported source encoding, and
 * GetWriteEncoding resolves generic encodings to concrete ones. Other members copy pointer words,
 * release a held pointer only when it is non-zero, return fixed capacity limits, or compare a
 * readiness value with a static threshold.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal partial class Module1
{
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ConvertBuffer(sbyte** out_buffer, ulong* out_length, pugi.xml_encoding encoding, void* contents, ulong size, [MarshalAs(UnmanagedType.U1)] bool is_mutable)
	{
		bool flag;
		// UTF-8 and Latin-1 pass is_mutable on. The UTF-16 and UTF-32 branches ignore it and
		// choose a helper by byte order, passing a default value of a type that differs per byte
		// order.
		if (encoding == pugi.xml_encoding.encoding_utf8)
		{
			flag = Module1.lxw(out_buffer, out_length, contents, size, is_mutable);
		}
		else if (encoding == pugi.xml_encoding.encoding_utf16_le || encoding == pugi.xml_encoding.encoding_utf16_be)
		{
			bool flag2;
			if (pugi.xml_encoding.encoding_utf16_le == encoding)
			{
				flag2 = Module1.may(out_buffer, out_length, contents, size, default(pugi.impl.v.adn));
			}
			else
			{
				flag2 = Module1.maz(out_buffer, out_length, contents, size, default(pugi.impl.v.ado));
			}
			flag = flag2;
		}
		else if (encoding == pugi.xml_encoding.encoding_utf32_le || encoding == pugi.xml_encoding.encoding_utf32_be)
		{
			bool flag3;
			if (pugi.xml_encoding.encoding_utf32_le == encoding)
			{
				flag3 = Module1.mba(out_buffer, out_length, contents, size, default(pugi.impl.v.adp));
			}
			else
			{
				flag3 = Module1.mbb(out_buffer, out_length, contents, size, default(pugi.impl.v.adq));
			}
			flag = flag3;
		}
		else if (encoding == pugi.xml_encoding.encoding_latin1)
		{
			flag = Module1.lxx(out_buffer, out_length, contents, size, is_mutable);
		}
		else
		{
			// Any other encoding, including generic values such as encoding_auto, fails without
			// writing the output buffer or length.
			flag = false;
		}
		return flag;
	}

	internal static pugi.xml_encoding GetWriteEncoding(pugi.xml_encoding encoding)
	{
		pugi.xml_encoding result;
		// Resolves generic encodings; for example utf16 becomes utf16_le and auto becomes utf8,
		// while an explicit value such as utf16_be passes through unchanged.
		if (encoding == pugi.xml_encoding.encoding_wchar)
		{
			result = Module1.lxs();
		}
		else if (encoding == pugi.xml_encoding.encoding_utf16)
		{
			result = pugi.xml_encoding.encoding_utf16_le;
		}
		else if (encoding == pugi.xml_encoding.encoding_utf32)
		{
			result = pugi.xml_encoding.encoding_utf32_le;
		}
		else if (encoding == pugi.xml_encoding.encoding_auto)
		{
			result = pugi.xml_encoding.encoding_utf8;
		}
		else
		{
			result = encoding;
		}
		return result;
	}

	internal static unsafe pugi.xml_parse_status GetFileSize(_iobuf* file, ulong* out_result)
	{
		// Seeks to the end and reads the position, then rewinds to the start before checking it,
		// so the file is left at its beginning even on error.
		Module1._fseeki64(file, 0L, 2);
		long num = Module1._ftelli64(file);
		Module1._fseeki64(file, 0L, 0);
		pugi.xml_parse_status result;
		// A negative position gives status_io_error and leaves out_result unwritten.
		if (num < 0L)
		{
			result = pugi.xml_parse_status.status_io_error;
		}
		else
		{
			*(long*)out_result = num;
			result = pugi.xml_parse_status.status_ok;
		}
		return result;
	}

	internal static unsafe void CloseFile(_iobuf* file)
	{
		Module1.fclose(file);
	}

	internal static unsafe pugi.xml_attribute* AssignAttribute(pugi.xml_attribute* a, sbyte* rhs)
	{
		Module1.lzo(a, rhs);
		return a;
	}

	internal static unsafe pugi.xml_node* InitNode(pugi.xml_node* a)
	{
		*(long*)a = 0L;
		return a;
	}

	internal static unsafe void NodeUnspecifiedBool(pugi.xml_node*** value)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsNodeNull(pugi.xml_node* a)
	{
		byte result;
		// IsNodeEmpty uses the same test, so both report true for exactly the same handles.
		if (*(long*)a == 0L)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsNodeEmpty(pugi.xml_node* a)
	{
		byte result;
		if (*(long*)a == 0L)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	internal static unsafe pugi.xml_text* GetNodeText(pugi.xml_node* a, pugi.xml_text* b)
	{
		*(long*)b = *(long*)a;
		return b;
	}

	internal static unsafe pugi.xml_text* AssignText(pugi.xml_text* a, sbyte* rhs)
	{
		Module1.maj(a, rhs);
		return a;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsParseSucceeded(pugi.xml_parse_result* a)
	{
		byte result;
		// Success means the first int of the result is zero.
		if (*(int*)a == 0)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	internal static unsafe void DestroyDocument(pugi.xml_document* a)
	{
		Module1.maq(a);
	}

	internal static unsafe void DestroyReadinessLevel(ReadinessLevel* a)
	{
	}

	internal static unsafe ushort GetReadinessThreshold(ReadinessLevel* a)
	{
		// Returns the shared static threshold fjp; the argument is not read.
		return Module1.fjp;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsReadinessReached(ReadinessLevel* a)
	{
		byte result;
		// Reached when mcr reports at least fjp. For example, with fjp 3, a value of 3 gives true
		// and 2 gives false.
		if (Module1.fjp > Module1.mcr(a, false))
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsRequirementValid(Requirement* a)
	{
		// Returns true for any argument.
		return true;
	}

	internal static unsafe ulong MaxSizeXd(std.xd* a)
	{
		// Returns a fixed limit, whatever the argument.
		return 768614336404564650UL;
	}

	internal static unsafe void AssignTreeElPointer(TreeEl** _Obj, TreeEl** a)
	{
		*(long*)_Obj = *(long*)a;
	}

	internal static unsafe void AssignDesignProblemPointer(DesignProblem** _Obj, DesignProblem** a)
	{
		*(long*)_Obj = *(long*)a;
	}

	internal static unsafe void AssignZzPointer(std.zz** _Obj, std.zz** a)
	{
		*(long*)_Obj = *(long*)a;
	}

	internal static unsafe ulong MaxSizeYx(std.yx* a)
	{
		return 2305843009213693951UL;
	}

	internal static unsafe ulong MaxSizeAan(std.aan* a)
	{
		return 2305843009213693951UL;
	}

	internal static unsafe void LayoutTree(TreeEl* a, int box_dist, int box_w, int box_h)
	{
		// Lays out the whole tree with the root placed at offset (0, 0).
		Module1.layout_subtree(a, box_dist, box_w, box_h, 0, 0);
	}

	internal static unsafe int GetTreeElId(TreeEl* a)
	{
		// The id is the first int stored in the element.
		return *(int*)a;
	}

	internal static unsafe void DestroyAeb(std.aeb* a)
	{
		Module1.nba(a);
	}

	internal static unsafe void DestroyYx(std.yx* a)
	{
		Module1.nbb(a);
	}

	internal static unsafe void ReleaseAed(std.aed* a)
	{
		// The stored pointer is released through nba only when it is non-zero.
		ulong num = (ulong)(*(long*)a);
		if (num != 0UL)
		{
			Module1.nba(num);
		}
	}

	internal static unsafe void ReleaseAee(std.aee* a)
	{
		ulong num = (ulong)(*(long*)a);
		if (num != 0UL)
		{
			Module1.nbb(num);
		}
	}

	internal static unsafe void CopyYt(std.yt* _Obj, std.yt* a)
	{
		Module1.ont(_Obj, a);
	}

	internal static unsafe void CopyYx(std.yx* _Obj, std.yx* a)
	{
		Module1.ood(_Obj, a);
	}

	internal static unsafe void ConstructTreeElPointer(TreeEl** _Obj, TreeEl** a)
	{
		*(long*)_Obj = *(long*)a;
	}

	internal static unsafe ulong MaxSizeYs(std.ys* a)
	{
		return 768614336404564650UL;
	}

	internal static unsafe ulong MaxSizeAeb(std.aeb* a)
	{
		return 768614336404564650UL;
	}

	internal static unsafe void ConstructVerbCapability(VerbCapability* _Obj, std.wstring* a, std.wstring* b)
	{
		Module1.ncp(_Obj, a, b);
	}

	internal static unsafe void DestroyAek(std.aek* a)
	{
		Module1.neb(a);
	}

	internal static unsafe void AssignAelPointer(std.ael** _Obj, std.ael** a)
	{
		*(long*)_Obj = *(long*)a;
	}

	internal static unsafe ulong MaxSizeAek(std.aek* a)
	{
		return 768614336404564650UL;
	}

	internal static unsafe void DeallocateAel(std.aen* _Al, std.ael* _Ptr)
	{
		// The block is freed with a fixed size of 24 bytes.
		Module1.glc((void*)_Ptr, 24UL);
	}

	internal static unsafe void ConstructAelPointer(std.ael** _Obj, std.ael** a)
	{
		*(long*)_Obj = *(long*)a;
	}
}
