/*
 * Low-level helpers that carry out container, string, allocation, date and number-formatting steps
 * for the rest of Module1 through raw pointers. Most methods are thin forwarders of a few kinds.
 * Some write a pointer into the first eight bytes of an iterator or guard, or copy one pointer
 * slot into another. Others free 24-byte nodes through glc, or pass a dereferenced argument on to
 * a matching handler. The assignment helpers share one order of steps: check for self-assignment,
 * clean up the left object, then copy from the right. The arithmetic helpers count decimal digits,
 * count factors of five, scale and compare integer counts, and compute calendar values such as
 * year length and week numbers.
 */
using System;
using System.CodeDom;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Declares an external routine that takes a raw pointer and a byte size; it has no managed
    /// body, and PreserveSig keeps the native signature as declared.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* _Ptr, ulong _Size);

    /// <summary>
    /// Returns a fixed bound without reading _This, so every instance reports the same limit.
    /// </summary>
    internal unsafe static ulong gjz(std.el* _This)
    {
        return 9223372036854775806uL;
    }

    /// <summary>
    /// Allocates a UTF-16 buffer with room for one element more than *_Capacity and leaves
    /// *_Capacity as it was on entry. Example: capacity 10 is raised to 11, gkv is asked for 22
    /// bytes, and capacity goes back to 10.
    /// </summary>
    internal unsafe static char* gka(std.es* _Al, ulong* _Capacity)
    {
        *(long*)_Capacity = (nint)(*(long*)_Capacity + 1);
        ulong _Bytes = (ulong)(*(long*)_Capacity);
        // Counts above long.MaxValue go to gkt before the multiply by two, so only counts that
        // pass this check reach the doubled size.
        if (_Bytes > 9223372036854775807uL) gkt();
        // Each char takes two bytes, hence the doubling.
        void* _Raw = gkv(_Bytes * 2uL);
        *(long*)_Capacity = (nint)(*(long*)_Capacity + -1);
        return (char*)_Raw;
    }

    /// <summary>
    /// Copies the pointer held in *_Dest into *_Obj; despite the names, data flows from _Dest to
    /// _Obj, as in every pointer-slot helper below.
    /// </summary>
    internal unsafe static void gkc(char** _Obj, char** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void gkg(std.fa._Bxty* _This)
    {
    }

    internal unsafe static void gkh(std.jh* _This)
    {
    }

    internal unsafe static ulong gko(std.wstring* _This)
    {
        return 9223372036854775807uL;
    }

    internal unsafe static void* gkv(ulong _Bytes)
    {
        if (_Bytes == 0uL) return null;
        else if (_Bytes >= 4096uL) return gku(_Bytes);
        return @new(_Bytes);
    }

    /// <summary>
    /// Byte-sized counterpart of gka: it asks gkv for *_Capacity + 1 bytes so one extra element
    /// fits, then restores *_Capacity. Example: capacity 15 requests 16 bytes.
    /// </summary>
    internal unsafe static sbyte* gkw(std.ep* _Al, ulong* _Capacity)
    {
        *(long*)_Capacity = (nint)(*(long*)_Capacity + 1);
        void* _Raw = gkv((ulong)(*(long*)_Capacity));
        *(long*)_Capacity = (nint)(*(long*)_Capacity + -1);
        return (sbyte*)_Raw;
    }

    internal unsafe static void gkx(sbyte** _Obj, sbyte** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void gkz(std.js._Bxty* _This)
    {
    }

    internal unsafe static void gla(std.ff* _This)
    {
    }

    /// <summary>
    /// Reinterprets the CommentMixin pointer as a std.cn pointer at the same address with no offset
    /// applied. This only holds where the std.cn data begins at the start of CommentMixin.
    /// </summary>
    internal unsafe static std.cn* gmw(CommentMixin* _This)
    {
        return (std.cn*)_This;
    }

    /// <summary>
    /// Builds an iterator by storing _Parg in the first eight bytes of result and ignores the
    /// container pointer; result is returned so calls can be chained.
    /// </summary>
    internal unsafe static std.kn* gnh(std.kn* result, std.wstring* _Parg, std._Container_base0* _Pvector)
    {
        *(long*)result = (nint)_Parg;
        return result;
    }

    /// <summary>
    /// Fixed maximum element count, independent of _This.
    /// </summary>
    internal unsafe static ulong gnv(std.cn* _This)
    {
        return 576460752303423487uL;
    }

    /// <summary>
    /// memmove copies _Count bytes even when the two ranges overlap; the destination start is
    /// returned.
    /// </summary>
    internal unsafe static sbyte* gnx(sbyte* _First1, sbyte* _First2, ulong _Count)
    {
        memmove(_First1, _First2, _Count);
        return _First1;
    }

    /// <summary>
    /// Copy-assigns _Right into _Left: gld releases what _Left holds, then gny copies from _Right.
    /// </summary>
    internal unsafe static std.wstring* omv(std.wstring* _Left, std.wstring* _Right)
    {
        // Without this check, gld would release the very data that gny is about to read whenever
        // both pointers name the same string.
        if ((nint)_Left == (nint)_Right)
        {
            return _Left;
        }

        gld(_Left);
        gny(_Left, _Right);
        return _Left;
    }

    internal unsafe static void gob(std.cn* _This)
    {
        goa(_This);
    }

    /// <summary>
    /// Each Node predicate from here through gok ignores _This and returns false; U1 marshals the
    /// result as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool goc(Node* _This)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool god(Node* _This)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool goe(Node* _This)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool gof(Node* _This)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool gog(Node* _This)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool goh(Node* _This)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool goi(Node* _This)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool goj(Node* _This)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool gok(Node* _This)
    {
        return false;
    }

    /// <summary>
    /// The destroy helpers from here through gsn each hand the object to its matching cleanup
    /// routine; gsi reinterprets its argument as std.np before calling hak.
    /// </summary>
    internal unsafe static void grm(std.lc* _Obj)
    {
        gvf(_Obj);
    }

    internal unsafe static void grn(std.li* _Obj)
    {
        gvh(_Obj);
    }

    internal unsafe static void grq(std.lk* _Obj)
    {
        gvl(_Obj);
    }

    internal unsafe static void grr(std.ll* _Obj)
    {
        gvm(_Obj);
    }

    internal unsafe static void grt(std.lh* _Obj)
    {
        gvn(_Obj);
    }

    internal unsafe static void grw(std.md* _Obj)
    {
        gvp(_Obj);
    }

    internal unsafe static void gsd(std.me* _Obj)
    {
        gvs(_Obj);
    }

    internal unsafe static void gse(std.kz* _Obj)
    {
        gvu(_Obj);
    }

    internal unsafe static void gsi(std.lj* _Obj)
    {
        hak((std.np*)_Obj);
    }

    internal unsafe static void gsk(std.lo* _Obj)
    {
        gvv(_Obj);
    }

    internal unsafe static void gsn(std.cm* _Obj)
    {
        gvx(_Obj);
    }

    /// <summary>
    /// Frees a node as a 24-byte block through glc and ignores the allocator argument, so any node
    /// freed this way must have been allocated at that size.
    /// </summary>
    internal unsafe static void gto(std.nn* _Al, std.mq* _Ptr)
    {
        glc(_Ptr, 24uL);
    }

    /// <summary>
    /// Iterator constructor: stores the node pointer in the first eight bytes of _Left and ignores
    /// the list pointer; the same shape repeats in gvg, gvq and gvw.
    /// </summary>
    internal unsafe static std.ma* gvd(std.ma* _Left, std.mm* _Pnode, std.mn* _Plist)
    {
        *(long*)_Left = (nint)_Pnode;
        return _Left;
    }

    internal unsafe static std.kw* gvg(std.kw* _Left, std.mo* _Pnode, std.mp* _Plist)
    {
        *(long*)_Left = (nint)_Pnode;
        return _Left;
    }

    internal unsafe static void gvj(std.nq* _Obj)
    {
        hak((std.np*)_Obj);
    }

    internal unsafe static std.ky* gvq(std.ky* _Left, std.ms* _Pnode, std.mt* _Plist)
    {
        *(long*)_Left = (nint)_Pnode;
        return _Left;
    }

    internal unsafe static std.kx* gvw(std.kx* _Left, std.mq* _Pnode, std.mr* _Plist)
    {
        *(long*)_Left = (nint)_Pnode;
        return _Left;
    }

    /// <summary>
    /// The gw* helpers unwrap a Node** or PossPar** and pass the object it points to on to the
    /// handler that matches the container type.
    /// </summary>
    internal unsafe static void gwl(MC_PRJ* _Obj, Node** ptr)
    {
        jgo(_Obj, *ptr);
    }

    internal unsafe static void gwm(MC_USY* _Obj, Node** ptr)
    {
        jfq(_Obj, *ptr);
    }

    internal unsafe static void gwn(MC_MAN* _Obj, Node** ptr)
    {
        jfd(_Obj, *ptr);
    }

    internal unsafe static void gwo(MC_REQ* _Obj, Node** ptr)
    {
        jgy(_Obj, *ptr);
    }

    internal unsafe static void gwp(MC_ARG* _Obj, Node** ptr)
    {
        jdu(_Obj, *ptr);
    }

    internal unsafe static void gwq(MC_NDE* _Obj, Node** ptr)
    {
        jeq(_Obj, *ptr);
    }

    internal unsafe static void gwr(MC_OPT* _Obj, Node** ptr)
    {
        ith(_Obj, *ptr);
    }

    internal unsafe static void gws(MC_EVD* _Obj, Node** ptr)
    {
        jey(_Obj, *ptr);
    }

    /// <summary>
    /// Unlike its neighbours, this one passes ptr itself on rather than a dereferenced value.
    /// </summary>
    internal unsafe static void gwt(MC_PPA* _Obj, std.li* ptr)
    {
        jge(_Obj, ptr);
    }

    internal unsafe static void gwu(MC_CPP* _Obj, PossPar** ptr)
    {
        jdz(_Obj, *ptr);
    }

    /// <summary>
    /// Dereferences both the element pointer and bucket_size before forwarding them.
    /// </summary>
    internal unsafe static void gwv(MC_CPU* _Obj, PossPar** ptr, ulong* bucket_size)
    {
        jec(_Obj, *ptr, *bucket_size);
    }

    internal unsafe static void gww(VerbCapability* _Obj, std.wstring* vcb, std.wstring* pptr)
    {
        ncp(_Obj, vcb, pptr);
    }

    /// <summary>
    /// Reinterprets MC_REQ as MC_VCB at the same address before calling gxt.
    /// </summary>
    internal unsafe static void gxs(MC_REQ* _This)
    {
        gxt((MC_VCB*)_This);
    }

    internal unsafe static void gyd(std.nh** _Obj, std.nh** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void gyg(std.mo** _Obj, std.mo** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    /// <summary>
    /// Guard teardown: reads the owned pointer from the start of the guard and runs cleanup only
    /// when it is non-null, so a guard whose pointer was cleared releases nothing.
    /// </summary>
    internal unsafe static void gyn(std.od* _Obj)
    {
        std.ll* _Head = *(std.ll**)_Obj;
        if (_Head != null) gvm(_Head);
    }

    internal unsafe static ulong gyo(std.lc* _This)
    {
        return 576460752303423487uL;
    }

    internal unsafe static void gyr(std.np* _This)
    {
        hak(_This);
    }

    /// <summary>
    /// Same guard pattern, here releasing a std.lo list head through gvv.
    /// </summary>
    internal unsafe static void gyt(std.oi* _Obj)
    {
        std.lo* _Head = *(std.lo**)_Obj;
        if (_Head != null) gvv(_Head);
    }

    /// <summary>
    /// Same guard pattern; a null head skips has.
    /// </summary>
    internal unsafe static void gyv(std.ns._Clear_guard* _Obj)
    {
        std.ns* _Head = *(std.ns**)_Obj;
        if (_Head != null) has(_Head);
    }

    internal unsafe static void gyw(std.ns* _This, std.ns* _Right)
    {
    }

    internal unsafe static ulong gyz(std.kz* _This)
    {
        return 576460752303423487uL;
    }

    /// <summary>
    /// Same order as omv: a self-check, then hax clears _Left, then hay copies from _Right.
    /// </summary>
    internal unsafe static std.kz* gza(std.kz* _Left, std.kz* _Right)
    {
        if ((nint)_Left == (nint)_Right)
        {
            return _Left;
        }

        hax(_Left);
        hay(_Left, _Right);
        return _Left;
    }

    internal unsafe static void gzh(std.mo** _Obj, std.mo** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void gzj(std.mq** _Obj, std.mq** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void gzk(std.mq** _Obj, std.mq** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    /// <summary>
    /// Frees a 24-byte node through glc; the allocator argument is unused.
    /// </summary>
    internal unsafe static void gzp(std.oc* _Al, std.mm* _Ptr)
    {
        glc(_Ptr, 24uL);
    }

    internal unsafe static void gzs(std.mq** _Obj, std.mq** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void gzt(std.mo** _Obj, std.mo** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void gzu(std.nh** _Obj, std.nh** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static ulong haj(std.li* _This)
    {
        return 576460752303423487uL;
    }

    internal unsafe static ulong hao(std.ll* _This)
    {
        return 2305843009213693951uL;
    }

    internal unsafe static void hap(std.oq* _This)
    {
        hby(_This);
    }

    internal unsafe static ulong haw(std.me* _This)
    {
        return 1152921504606846975uL;
    }

    internal unsafe static ulong hbb(std.lo* _This)
    {
        return 2305843009213693951uL;
    }

    internal unsafe static void hbd(std.mj* _Obj)
    {
        hcc(_Obj);
    }

    internal unsafe static void hbk(std.ms** _Obj, std.ms** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void hbn(std.ms** _Obj, std.ms** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void hbr(std.ot* _This) { }

    /// <summary>
    /// Guard teardown calling hak only when the stored pointer is non-null.
    /// </summary>
    internal unsafe static void hbt(std.ow* _Obj)
    {
        std.np* _Head = *(std.np**)_Obj;
        if (_Head != null) hak(_Head);
    }

    internal unsafe static ulong hbx(std.np* _This)
    {
        return 4611686018427387903uL;
    }

    internal unsafe static ulong hca(std.oq* _This)
    {
        return 2305843009213693951uL;
    }

    internal unsafe static void hce(std.ms** _Obj, std.ms** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void hcj(std.ox* _This) { }

    /// <summary>
    /// Returns null for any type_info, so callers never get a pointer back from this lookup.
    /// </summary>
    internal unsafe static void* hcm(std._Ref_count_base* _This, type_info* _Typeid)
    {
        return (void*)0L;
    }

    /// <summary>
    /// Guard teardown calling goa only when the stored pointer is non-null.
    /// </summary>
    internal unsafe static void hco(std.pa* _Obj)
    {
        std.cn* _Head = *(std.cn**)_Obj;
        if (_Head != null) goa(_Head);
    }

    internal unsafe static void hcq(std._Ref_count_base* _This)
    {
    }

    /// <summary>
    /// Subtracts _Right from _Left after scaling _Right's count by 1000000 into _Left's units.
    /// Example: left 5000000 and right 2 give 3000000.
    /// </summary>
    internal unsafe static std.chrono.eo* hdv(std.chrono.eo* result, std.chrono.eo* _Left, std.chrono.er* _Right)
    {
        long _Count = *(long*)_Right * 1000000L;
        *(long*)result = *(long*)_Left - _Count;
        return result;
    }

    /// <summary>
    /// Three-way comparison after multiplying _Right's count by 1000000. It returns ask when the
    /// counts are equal, asj when _Left is smaller and asi otherwise. Example: left 1500000 against
    /// right 1 (1000000) yields asi.
    /// </summary>
    internal unsafe static std.strong_ordering hdx(std.chrono.eo* _Left, std.chrono.er* _Right)
    {
        std.strong_ordering tmp, tmp_2;
        long _Left_count = *(long*)_Left;
        long _Right_count = *(long*)_Right * 1000000L;
        if (_Left_count == _Right_count) tmp = ask;
        else
        {
            if (_Left_count < _Right_count) tmp_2 = asj; else tmp_2 = asi;
            tmp = tmp_2;
        }

        return tmp;
    }

    /// <summary>
    /// Mirror of hdx with the scaling applied to _Left. Example: left 2 (2000000) against right
    /// 2000000 yields ask.
    /// </summary>
    internal unsafe static std.strong_ordering hdz(std.chrono.er* _Left, std.chrono.eo* _Right)
    {
        std.strong_ordering tmp, tmp_2;
        long _Left_count = *(long*)_Left * 1000000L;
        long _Right_count = *(long*)_Right;
        if (_Left_count == _Right_count) tmp = ask;
        else
        {
            if (_Left_count < _Right_count) tmp_2 = asj; else tmp_2 = asi;
            tmp = tmp_2;
        }

        return tmp;
    }

    internal unsafe static void hfn(std.pq* _Obj)
    {
        hgb(_Obj);
    }

    internal unsafe static void hfo(std.po* _Obj)
    {
        hgc(_Obj);
    }

    internal unsafe static void hfp(std.pm* _Obj)
    {
        hgd(_Obj);
    }

    internal unsafe static void hfq(std.pk* _Obj)
    {
        hge(_Obj);
    }

    internal unsafe static void hfr(std.pi* _Obj)
    {
        hgf(_Obj);
    }

    internal unsafe static void hfs(std.ph* _Obj)
    {
        hgg(_Obj);
    }

    /// <summary>
    /// Iterator constructors from here through hga store the node pointer in the first eight bytes
    /// of _Left and ignore the list pointer.
    /// </summary>
    internal unsafe static std.ps* hfw(std.ps* _Left, std.qa* _Pnode, std.qb* _Plist)
    {
        *(long*)_Left = (nint)_Pnode;
        return _Left;
    }

    internal unsafe static std.pt* hfx(std.pt* _Left, std.qc* _Pnode, std.qd* _Plist)
    {
        *(long*)_Left = (nint)_Pnode;
        return _Left;
    }

    internal unsafe static std.pu* hfy(std.pu* _Left, std.qe* _Pnode, std.qf* _Plist)
    {
        *(long*)_Left = (nint)_Pnode;
        return _Left;
    }

    internal unsafe static std.pv* hfz(std.pv* _Left, std.qg* _Pnode, std.qh* _Plist)
    {
        *(long*)_Left = (nint)_Pnode;
        return _Left;
    }

    internal unsafe static std.pw* hga(std.pw* _Left, std.qi* _Pnode, std.qj* _Plist)
    {
        *(long*)_Left = (nint)_Pnode;
        return _Left;
    }

    /// <summary>
    /// Guard teardown calling hgg only when the stored head is non-null.
    /// </summary>
    internal unsafe static void hgi(std.qq* _Obj)
    {
        std.ph* _Head = *(std.ph**)_Obj;
        if (_Head != null) hgg(_Head);
    }

    /// <summary>
    /// Node deallocators from here through hgq free 24-byte blocks through glc and ignore the
    /// allocator.
    /// </summary>
    internal unsafe static void hgm(std.qk* _Al, std.qa* _Ptr)
    {
        glc(_Ptr, 24uL);
    }

    internal unsafe static void hgn(std.ql* _Al, std.qc* _Ptr)
    {
        glc(_Ptr, 24uL);
    }

    internal unsafe static void hgo(std.qm* _Al, std.qe* _Ptr)
    {
        glc(_Ptr, 24uL);
    }

    internal unsafe static void hgp(std.qn* _Al, std.qg* _Ptr)
    {
        glc(_Ptr, 24uL);
    }

    internal unsafe static void hgq(std.qo* _Al, std.qi* _Ptr)
    {
        glc(_Ptr, 24uL);
    }

    internal unsafe static ulong hgu(std.ph* _This)
    {
        return 4611686018427387903uL;
    }

    /// <summary>
    /// Delegates to Math.Abs, so a negative zero comes back as positive zero and NaN stays NaN.
    /// </summary>
    internal unsafe static double abs(double _Xx)
    {
        return Math.Abs(_Xx);
    }

    internal unsafe static void hjf(std.rc* _Obj)
    {
        hjp(_Obj);
    }

    /// <summary>
    /// Self-check, then hjs clears _Left, then hjt copies from _Right; skipping the check would
    /// clear the source when both pointers are equal.
    /// </summary>
    internal unsafe static std.pm* hjg(std.pm* _Left, std.pm* _Right)
    {
        if ((nint)_Left == (nint)_Right)
        {
            return _Left;
        }

        hjs(_Left);
        hjt(_Left, _Right);
        return _Left;
    }

    internal unsafe static std.re* hjm(std.re* _Left, std.ri* _Pnode, std.rj* _Plist)
    {
        *(long*)_Left = (nint)_Pnode;
        return _Left;
    }

    internal unsafe static void hke(std.ri** _Obj, std.ri** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void hkf(std.qe** _Obj, std.qe** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void hkg(std.qg** _Obj, std.qg** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void hkh(std.qi** _Obj, std.qi** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void hki(std.mm** _Obj, std.mm** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static ulong hkp(std.pk* _This)
    {
        return 768614336404564650uL;
    }

    internal unsafe static void hkq(std.qi** _Obj, std.qi** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    /// <summary>
    /// Frees a 24-byte node through glc; the allocator is unused.
    /// </summary>
    internal unsafe static void hkr(std.rm* _Al, std.ri* _Ptr)
    {
        glc(_Ptr, 24uL);
    }

    internal unsafe static void hks(std.qi** _Obj, std.qi** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void hkt(std.qg** _Obj, std.qg** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static ulong hky(std.rc* _This)
    {
        return 768614336404564650uL;
    }

    internal unsafe static ulong hkz(std.pm* _This)
    {
        return 768614336404564650uL;
    }

    /// <summary>
    /// Placement form of delete, with an empty body.
    /// </summary>
    internal static unsafe void delete(void* _Ptr, void* _Where, j.__clr_placement_new_t _Tag) { }
    /// <summary>
    /// Same self-check-then-clear-then-copy order, using hve and hvf.
    /// </summary>
    internal unsafe static std.rc* huo(std.rc* _Left, std.rc* _Right)
    {
        if ((nint)_Left == (nint)_Right)
        {
            return _Left;
        }

        hve(_Left);
        hvf(_Left, _Right);
        return _Left;
    }

    /// <summary>
    /// Maps mode flags to another bit layout: bit 1 clear adds 4, bit 2 clear adds 2, bit 8 carries
    /// over as 8, and bit 4 becomes 16. Examples: _Mode 0 gives 6, _Mode 3 gives 0, and _Mode 12
    /// gives 4 | 2 | 8 | 16 = 30.
    /// </summary>
    internal static int hvm(int _Mode)
    {
        int _NewMode = 0;
        if ((_Mode & 1) != 0) _NewMode = _NewMode;
        else _NewMode = 4;

        if ((_Mode & 2) == 0) _NewMode = _NewMode | 2;
        if ((_Mode & 8) != 0) _NewMode = _NewMode | 8;
        if ((_Mode & 4) != 0) _NewMode = _NewMode | 16;
        return _NewMode;
    }

    internal unsafe static void hvo(std.wstring* _Obj, std.wstring* _Val)
    {
        omt(_Obj, _Val);
    }

    internal unsafe static ulong ibp(std.cm* _This)
    {
        return 768614336404564650uL;
    }

    internal static unsafe void delete(void* _Ptr, void* _Where, k.__clr_placement_new_t _Tag) { }
    /// <summary>
    /// Resets the index by zeroing its first eight bytes.
    /// </summary>
    internal unsafe static std._Format_arg_index* ifh(std._Format_arg_index* _Left)
    {
        *(long*)_Left = 0L;
        return _Left;
    }

    /// <summary>
    /// Returns how many decimal digits __v has, testing thresholds from the largest down; the
    /// highest result is 9. Example: 12345 first passes 10000 and returns 5, while 0 returns 1.
    /// </summary>
    internal static uint ifj(uint __v)
    {
        if (__v >= 100000000u)
            return (uint)9UL;
        if (__v >= 10000000u)
            return (uint)8UL;
        if (__v >= 1000000u)
            return (uint)7UL;
        if (__v >= 100000u)
            return (uint)6UL;
        if (__v >= 10000u)
            return (uint)5UL;
        if (__v >= 1000u)
            return (uint)4UL;
        if (__v >= 100u)
            return (uint)3UL;
        return __v < 10u ? (uint)1UL : (uint)2UL;
    }

    /// <summary>
    /// Integer division by 100000000 drops the low eight decimal digits: 1234567890 gives 12.
    /// </summary>
    internal static ulong ifk(ulong __x)
    {
        return __x / 100000000uL;
    }

    /// <summary>
    /// Counts how many times 5 divides __value exactly. Example: 250 goes to 50, 10, then 2, so the
    /// result is 3; 7 returns 0.
    /// </summary>
    internal static uint ifl(ulong __value)
    {
        ulong tmp;
        ulong _Left = __value / 5uL;
        uint _Power = 0u;
        // The remainder is taken in 32-bit arithmetic. Value minus five times the quotient is
        // between 0 and 4, so truncating both terms leaves it unchanged.
        if ((uint)__value - (uint)_Left * 5u == 0u)
        {
            do
            {
                tmp = _Left;
                _Power = _Power + 1u;
                _Left = _Left / 5uL;
            }
            while ((uint)tmp - (uint)_Left * 5u == 0u);
        }

        return _Power;
    }

    /// <summary>
    /// Returns true when 5 raised to __p divides __value; it counts factors of five as ifl does and
    /// compares the count with __p. Example: 125 with __p 3 gives true, 50 with __p 3 gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ifq(uint __value, uint __p)
    {
        uint tmp;
        uint _Left = __value / 5u;
        uint _Power = 0u;
        if (__value - _Left * 5u == 0u)
        {
            do
            {
                tmp = _Left;
                _Power = _Power + 1u;
                _Left = _Left / 5u;
            }
            while (tmp - _Left * 5u == 0u);
        }

        bool _Cond;
        if (_Power < __p) _Cond = false; else _Cond = true;
        return _Cond;
    }

    /// <summary>
    /// Returns floor(__m * __factor / 2^__shift) for __shift of at least 32 by splitting the factor
    /// into 32-bit halves. The low half times __m is shifted down 32 bits and added to the high
    /// half times __m, and the sum is shifted by __shift - 32. Example: __m 10, __factor 2^33 and
    /// __shift 34 give 0 + 20, then 20 &gt;&gt; 2 = 5.
    /// </summary>
    internal static uint ifr(uint __m, ulong __factor, int __shift)
    {
        ulong _Left_low = __m;
        return (uint)(((uint)__factor * _Left_low >> 32) + (uint)(__factor >> 32) * _Left_low >> __shift - 32);
    }

    /// <summary>
    /// 64-bit counterpart of ifj, returning 1 to 17. Example: 1000000000000 has 13 digits and
    /// returns 13.
    /// </summary>
    internal static uint ift(ulong __v)
    {
        if (__v >= 10000000000000000uL)
            return (uint)17UL;
        if (__v >= 1000000000000000uL)
            return (uint)16UL;
        if (__v >= 100000000000000uL)
            return (uint)15UL;
        if (__v >= 10000000000000uL)
            return (uint)14UL;
        if (__v >= 1000000000000uL)
            return (uint)13UL;
        if (__v >= 100000000000uL)
            return (uint)12UL;
        if (__v >= 10000000000uL)
            return (uint)11UL;
        if (__v >= 1000000000uL)
            return (uint)10UL;
        if (__v >= 100000000uL)
            return (uint)9UL;
        if (__v >= 10000000uL)
            return (uint)8UL;
        if (__v >= 1000000uL)
            return (uint)7UL;
        if (__v >= 100000uL)
            return (uint)6UL;
        if (__v >= 10000uL)
            return (uint)5UL;
        if (__v >= 1000uL)
            return (uint)4UL;
        if (__v >= 100uL)
            return (uint)3UL;
        return __v < 10uL ? (uint)1UL : (uint)2UL;
    }

    /// <summary>
    /// Converts a 24-hour count to 12-hour form: 0 becomes 12, 13 through 23 lose 12, and 1 through
    /// 12 are kept. Example: 15 gives 3.
    /// </summary>
    internal unsafe static std.chrono.ef* igf(std.chrono.ef* result, std.chrono.ef* _Hours)
    {
        int __tmp_result_1;
        int _Hour_count = *(int*)_Hours;
        if (_Hour_count == 0) __tmp_result_1 = 12;
        else
        {
            __tmp_result_1 = _Hour_count;
            if (_Hour_count > 12) __tmp_result_1 = _Hour_count - 12;
        }

        *(int*)result = __tmp_result_1;
        return result;
    }

    /// <summary>
    /// Reduces _Year - 1 to its position within a 400-year cycle and returns its day-based count
    /// modulo 7, a value from 0 to 6. Example: _Year 1 gives position 0 and (0 - 0 + 309) % 7 = 1.
    /// </summary>
    internal static int igg(int _Year)
    {
        _Year = _Year - 1;
        int _Cycles, tmp;
        int _Year_of_cycle;
        // Subtracting 399 first makes the division round toward minus infinity for negative years,
        // keeping the position in 0..399. Example: _Year 0 gives -1, then -400 / 400 = -1 cycles
        // and position 399.
        if (_Year >= 0) tmp = _Year; else tmp = _Year - 399;
        _Cycles = tmp / 400;
        _Year_of_cycle = _Year - _Cycles * 400;
        // For non-negative positions, multiplying by 1461 and shifting right by 2 equals 365 times
        // the position plus the position divided by 4.
        return ((_Year_of_cycle * 1461 >> 2) - _Year_of_cycle / 100 + 309) % 7;
    }

    /// <summary>
    /// Returns 53 when year + year/4 - year/100 + year/400, taken mod 7, is 4 for this year or 3
    /// for the previous year, and 52 otherwise; this is the ISO 8601 rule for long years. Example:
    /// 2020 gives 2510 % 7 = 4, so 53.
    /// </summary>
    internal static int igh(int _Year)
    {
        int _New = (_Year / 400 - _Year / 100 + _Year / 4 + _Year) % 7;
        _Year = _Year - 1;
        int _Last;
        if (_New != 4 && (_Year / 400 - _Year / 100 + _Year / 4 + _Year) % 7 != 3) _Last = 0;
        else _Last = 1;
        return _Last + 52;
    }

    /// <summary>
    /// Computes a week number from the day of the year and the weekday, treating weekday 0 as 7. A
    /// result below 1 falls in the previous year's last week, so igh(_Year - 1) is returned; a
    /// result past igh(_Year) rolls into week 1. Example: day 10 with weekday 3 gives (10 - 3 + 10)
    /// / 7 = 2.
    /// </summary>
    internal static int igi(int _Day_of_year, int _Weekday, int _Year)
    {
        int __tmp_result_1, _Iso_weekday, _Iso_year;
        int tmp, tmp_2;
        if (_Weekday < 1) tmp_2 = 7; else tmp_2 = 0;
        tmp = tmp_2;
        _Iso_weekday = (_Day_of_year - tmp - _Weekday + 10) / 7;
        if (_Iso_weekday < 1) __tmp_result_1 = igh(_Year - 1);
        else
        {
            if (_Iso_weekday <= igh(_Year)) _Iso_year = _Iso_weekday; else _Iso_year = 1;
            __tmp_result_1 = _Iso_year;
        }

        return __tmp_result_1;
    }

    /// <summary>
    /// Returns 366 for years divisible by 4, except centuries not divisible by 400, and 365
    /// otherwise. Examples: 1900 gives 365, 2000 gives 366 and 2024 gives 366.
    /// </summary>
    internal static int igj(int _Year)
    {
        bool _Cond;
        if (_Year % 4 == 0)
        {
            if (_Year - _Year / 100 * 100 != 0 || _Year - _Year / 400 * 400 == 0) _Cond = true;
            else _Cond = false;
        }
        else _Cond = false;

        int tmp;
        if (!_Cond) tmp = 365; else tmp = 366;
        return tmp;
    }

    /// <summary>
    /// Appends size * nmemb bytes from contents to the wide string at userp through hdp and returns
    /// that same byte count. Example: size 1 and nmemb 512 append 512 bytes and return 512.
    /// </summary>
    internal unsafe static ulong ihm(void* contents, ulong size, ulong nmemb, void* userp)
    {
        ulong _Left = size * nmemb;
        hdp((std.wstring*)userp, (sbyte*)contents, _Left);
        return _Left;
    }

    /// <summary>
    /// Returns true for the character codes listed below and false for any other; every case group
    /// returns the same value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool iis(sbyte _Type)
    {
        switch (_Type)
        {
            case 68:
            case 70:
            case 103:
            case 71:
            case 106:
            case 85:
            case 86:
            case 87:
            case 120:
                return true;
            case 89:
            case 121:
            case 67:
                return true;
            case 98:
            case 66:
            case 104:
            case 109:
                return true;
            case 100:
            case 101:
                return true;
            case 97:
            case 65:
            case 117:
            case 119:
                return true;
            default:
                return false;
        }
    }

    internal unsafe static ulong ijd(std.tp* _This)
    {
        return 6148914691236517205uL;
    }

    /// <summary>
    /// Subtracts the two counts as 32-bit ints.
    /// </summary>
    internal unsafe static std.chrono.cs* ikp(std.chrono.cs* result, std.chrono.cs* _Left, std.chrono.cs* _Right)
    {
        *(int*)result = *(int*)_Left - *(int*)_Right;
        return result;
    }

    /// <summary>
    /// Multiplies the left int count by 864000000000 in 64-bit arithmetic, then compares it three
    /// ways as hdx does. Example: left 1 equals right 864000000000 and yields ask.
    /// </summary>
    internal unsafe static std.strong_ordering ikr(std.chrono.cs* _Left, std.chrono.en* _Right)
    {
        std.strong_ordering tmp, tmp_2;
        long _Left_count = *(int*)_Left * 864000000000L;
        long _Right_count = *(long*)_Right;
        if (_Left_count == _Right_count) tmp = ask;
        else
        {
            if (_Left_count < _Right_count) tmp_2 = asj; else tmp_2 = asi;
            tmp = tmp_2;
        }

        return tmp;
    }

    /// <summary>
    /// Sets the stored float to zero.
    /// </summary>
    internal unsafe static std.ou* ilm(std.ou* _Val)
    {
        float _Tmp;
        _Tmp = 0.0f;
        *(float*)_Val = _Tmp;
        return _Val;
    }

    /// <summary>
    /// Guard teardown calling ijk only when the stored pointer is non-null.
    /// </summary>
    internal unsafe static void imq(std.uo* _Obj)
    {
        void* _Head = *(void**)_Obj;
        if (_Head != null) ijk(_Head);
    }

    /// <summary>
    /// Reinterprets the sentry as its _Sentry_base at the same address and passes it to inu.
    /// </summary>
    internal unsafe static void imt(std.ua.sentry* _Obj)
    {
        inu((std.ua._Sentry_base*)_Obj);
    }

    /// <summary>
    /// Searches [_First, _Last) for the byte equal to *_Val by handing the range and byte to
    /// __std_find_trivial_1.
    /// </summary>
    internal unsafe static sbyte* ina(sbyte* _First, sbyte* _Last, sbyte* _Val)
    {
        bool tmp;
        sbyte _Ch = *_Val;
        if (-128 <= _Ch && _Ch <= 127) tmp = true; else tmp = false;
        if (!tmp) return _Last;
        return (sbyte*)__std_find_trivial_1(_First, _Last, (byte)_Ch);
    }

    /// <summary>
    /// Subtracts _Right's count times 3600 from _Left. Example: left 7200 and right 1 give 3600.
    /// </summary>
    internal unsafe static std.chrono.eg* ipa(std.chrono.eg* result, std.chrono.eg* _Left, std.chrono.ef* _Right)
    {
        long _Count = *(int*)_Right * 3600L;
        *(long*)result = *(long*)_Left - _Count;
        return result;
    }

    /// <summary>
    /// Subtracts _Right's count times 60 from _Left. Example: left 600 and right 2 give 480.
    /// </summary>
    internal unsafe static std.chrono.eg* ipb(std.chrono.eg* result, std.chrono.eg* _Left, std.chrono.eq* _Right)
    {
        long _Count = *(int*)_Right * 60L;
        *(long*)result = *(long*)_Left - _Count;
        return result;
    }

    internal unsafe static ulong iqc(std.mj* _This)
    {
        return 384307168202282325uL;
    }

    internal unsafe static void irv(std.wstring* _Obj, std.wstring* _Val)
    {
        gkj(_Obj, _Val);
    }

    /// <summary>
    /// Iterator constructor: stores _Parg in the first eight bytes of _Left and ignores the string
    /// pointer.
    /// </summary>
    internal unsafe static std.cc* isg(std.cc* _Left, sbyte* _Parg, std._Container_base0* _Pstring)
    {
        *(long*)_Left = (nint)_Parg;
        return _Left;
    }

    internal unsafe static sbyte* itd(sbyte* _First, sbyte* _Last, sbyte* _Val)
    {
        bool tmp;
        sbyte _Ch = *_Val;
        if (-128 <= _Ch && _Ch <= 127) tmp = true; else tmp = false;
        if (!tmp) return _Last;
        return (sbyte*)__std_find_trivial_1(_First, _Last, (byte)_Ch);
    }

    internal unsafe static void iyk(std.wi* _This)
    {
        izj(_This);
    }

    internal unsafe static std.wh* izi(std.wh* _Left, byte* _Parg, std._Container_base0* _Pvector)
    {
        *(long*)_Left = (nint)_Parg;
        return _Left;
    }

    /// <summary>
    /// wmemcmp compares _Count wide characters and returns negative, zero or positive for less,
    /// equal or greater.
    /// </summary>
    internal unsafe static int izk(char* _First1, char* _First2, ulong _Count)
    {
        return wmemcmp(_First1, _First2, _Count);
    }

    /// <summary>
    /// Copies [_First, _Last) to _Dest through jam and returns the end of the copied range, which
    /// is _Dest plus the byte distance. Example: 5 bytes copied to D return D + 5. The allocator is
    /// unused.
    /// </summary>
    internal unsafe static byte* izq(sbyte* _First, sbyte* _Last, byte* _Dest, std.wj* _Al)
    {
        jam(_First, _Last, _Dest);
        return ((byte*)((nint)_Last - (nint)_First + (nint)_Dest));
    }

    /// <summary>
    /// Same as izq but copies through jao.
    /// </summary>
    internal unsafe static byte* izs(byte* _First, byte* _Last, byte* _Dest, std.wj* _Al)
    {
        jao(_First, _Last, _Dest);
        return ((byte*)((nint)_Last - (nint)_First + (nint)_Dest));
    }

    internal unsafe static void izt(byte* _First, byte* _Last, std.wj* _Al)
    {
    }

    /// <summary>
    /// Returns jao's result directly instead of computing the end pointer.
    /// </summary>
    internal unsafe static byte* izu(byte* _First, byte* _Last, byte* _Dest)
    {
        return jao(_First, _Last, _Dest);
    }

    internal unsafe static byte* izv(byte* _First, byte* _Last, byte* _Dest, std.wj* _Al)
    {
        jao(_First, _Last, _Dest);
        return ((byte*)((nint)_Last - (nint)_First + (nint)_Dest));
    }

    /// <summary>
    /// Guard teardown calling izj only when the stored pointer is non-null.
    /// </summary>
    internal unsafe static void jaf(std.wl* _Obj)
    {
        std.wi* _Head = *(std.wi**)_Obj;
        if (_Head != null) izj(_Head);
    }

    internal unsafe static ulong jaj(std.wi* _This)
    {
        return 9223372036854775807uL;
    }

    /// <summary>
    /// Guard teardown releasing the stored string with gld only when it is non-null.
    /// </summary>
    internal unsafe static void jak(std.wm* _Obj)
    {
        std.wstring* _Head = *(std.wstring**)_Obj;
        if (_Head != null) gld(_Head);
    }

    /// <summary>
    /// Converts the char count into bytes for memmove: 3 chars become 6 bytes.
    /// </summary>
    internal unsafe static char* jbd(char* _First1, char* _First2, ulong _Count)
    {
        memmove(_First1, _First2, _Count * 2uL);
        return _First1;
    }

    internal unsafe static void jbs(std._System_error_category* _This)
    {
    }

    /// <summary>
    /// Releases the message pointer held at the start of the object through
    /// __std_system_error_deallocate_message.
    /// </summary>
    internal unsafe static void jbv(std._System_error_message* _Obj)
    {
        __std_system_error_deallocate_message(*(sbyte**)_Obj);
    }

    internal unsafe static void jbx(std._Generic_error_category* _This)
    {
    }

    internal unsafe static void jeh(double* _Obj, double* _Val)
    {
        *_Obj = *_Val;
    }

    /// <summary>
    /// Returns true for every Argument.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool jhn(Argument* _This)
    {
        return true;
    }

    /// <summary>
    /// Links the argument to req_in through kmo, treating both as Node and passing true.
    /// </summary>
    internal unsafe static void jhv(Argument* _This, Requirement* req_in)
    {
        kmo((Node*)_This, (Node*)req_in, true);
    }

    /// <summary>
    /// Links the argument to ev_in through kmo in the same way.
    /// </summary>
    internal unsafe static void jhx(Argument* _This, Evidence* ev_in)
    {
        kmo((Node*)_This, (Node*)ev_in, true);
    }

    internal unsafe static void jim(std.wp* _Obj)
    {
        jiz(_Obj);
    }

    internal unsafe static void jio(std.wo* _Obj)
    {
        jja(_Obj);
    }

    internal unsafe static void jjg(Evidence** _Obj, Evidence** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void jji(Requirement** _Obj, Requirement** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static void jjk(std.qe** _Obj, std.qe** _Dest)
    {
        *(long*)_Obj = *(long*)_Dest;
    }

    internal unsafe static ulong jjs(std.wp* _This)
    {
        return 2305843009213693951uL;
    }

    internal unsafe static ulong jjw(std.wo* _This)
    {
        return 2305843009213693951uL;
    }

    /// <summary>
    /// Returns true for every DesignProblem.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool jkq(DesignProblem* _This)
    {
        return true;
    }

    /// <summary>
    /// Self-check, then jme clears _Left, then hjw copies from _Right.
    /// </summary>
    internal unsafe static std.pk* jlo(std.pk* _Left, std.pk* _Right)
    {
        if ((nint)_Left == (nint)_Right)
        {
            return _Left;
        }

        jme(_Left);
        hjw(_Left, _Right);
        return _Left;
    }

    /// <summary>
    /// Self-check, then jmf clears _Left, then ibk copies from _Right.
    /// </summary>
    internal unsafe static std.cm* jlp(std.cm* _Left, std.cm* _Right)
    {
        if ((nint)_Left == (nint)_Right)
        {
            return _Left;
        }

        jmf(_Left);
        ibk(_Left, _Right);
        return _Left;
    }
}
