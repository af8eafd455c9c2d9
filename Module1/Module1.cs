internal partial class Module1
{
    /// <summary>
    /// Allocates room for _Newcapacity two-byte elements. Both first (offset 0) and last (offset 4)
    /// start at the new block, and end (offset 8) lies _Newcapacity times 2 bytes on, so 10
    /// elements put end 20 bytes past p.
    /// </summary>
    internal static unsafe void _Buy_raw(std.vl* i, uint _Newcapacity)
    {
        char* p = allocate((std.bt*)i, _Newcapacity);
        *(int*)i = (int)p;
        *(int*)((nint)i + 4) = (int)p;
        *(int*)((nint)i + 8) = (int)((int)_Newcapacity * 2 + (nint)p);
    }

    /// <summary>
    /// Copies the pointer range with memmove, so the copy stays correct even when source and
    /// destination overlap. The result is the end of the copied range in _Dest: three 4-byte
    /// pointers span 12 bytes, 12 &gt;&gt; 2 is 3, and 3 * 4 gives _Dest plus 12.
    /// </summary>
    internal static unsafe sbyte** _Uninitialized_move(sbyte** _First, sbyte** _Last, sbyte** _Dest, std.vn* _Al)
    {
        int i = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)i);
        return (sbyte**)((i >> 2) * 4 + (nint)_Dest);
    }

    internal static unsafe void _Destroy_range(sbyte** _First, sbyte** _Last, std.vn* _Al)
    {
    }

    /// <summary>
    /// Zeroes both 4-byte fields so the object starts out empty.
    /// </summary>
    internal static unsafe NetworkInfo* Construct(NetworkInfo* i)
    {
        *(int*)i = 0;
        *(int*)((nint)i + 4) = 0;
        return i;
    }

    internal static unsafe void Destruct(NetworkInfo* i)
    {
    }

    internal static void fku(std.memory_order _Order)
    {
    }

    internal static unsafe void Destruct(std.error_category* i)
    {
    }

    /// <summary>
    /// The condition holds the value at offset 0 and the category at offset 4, the same layout
    /// make_error_code and the system category's default_error_condition write.
    /// </summary>
    internal static unsafe std.error_condition* default_error_condition(std.error_category* i, std.error_condition* p, int _Errval)
    {
        *(int*)p = _Errval;
        *(int*)((nint)p + 4) = (int)i;
        return p;
    }

    /// <summary>
    /// Writes the errc value at offset 0 and the generic category pointer at offset 4, the same
    /// two-word layout the default_error_condition overloads fill in.
    /// </summary>
    internal static unsafe std.error_code* make_error_code(std.error_code* i, std.errc _Errno)
    {
        std.error_category* p = (std.error_category*)generic_category();
        *(int*)i = (int)_Errno;
        *(int*)((nint)i + 4) = (int)p;
        return i;
    }

    /// <summary>
    /// The first word holds the message block, and it is handed to
    /// __std_system_error_deallocate_message when the wrapper is destroyed.
    /// </summary>
    internal static unsafe void Destruct(std._System_error_message* i)
    {
        __std_system_error_deallocate_message(*(int*)i);
    }

    internal static unsafe void Destruct(std._Generic_error_category* i)
    {
    }

    /// <summary>
    /// When _Winerror_map gives 0, the raw _Errval is kept and paired with the system_category
    /// category. Otherwise the value _Winerror_map gives replaces it and is paired with the
    /// generic_category category.
    /// </summary>
    internal static unsafe std.error_condition* default_error_condition(std._System_error_category* i, std.error_condition* p, int _Errval)
    {
        int q = _Winerror_map(_Errval);
        if (q == 0)
        {
            std.error_category* r = (std.error_category*)system_category();
            *(int*)p = _Errval;
            *(int*)((nint)p + 4) = (int)r;
            return p;
        }

        std.error_category* t = (std.error_category*)generic_category();
        *(int*)p = q;
        *(int*)((nint)p + 4) = (int)t;
        return p;
    }

    internal static unsafe void Destruct(std._System_error_category* i)
    {
    }

    internal static unsafe void Destruct(std._Ref_count_base* i)
    {
    }

    internal static unsafe void Destruct(std.wd* i)
    {
        fmz(i);
    }

    internal static unsafe void Destruct(std.we* i)
    {
        fnc(i);
    }

    internal static unsafe void Destruct(std.wf* i)
    {
        // The second word holds the shared count block. It is released through _Decref only when
        // nonzero, so an object whose word at offset 4 is 0 is destroyed without any call.
        uint p = (uint)(*(int*)((nint)i + 4));
        if (p != 0u)
        {
            _Decref(p);
        }
    }

    /// <summary>
    /// If _Ptr is not null and the handle stored in it is nonzero, that handle is first closed with
    /// _Close_dir. The 4-byte block is then passed to delete in every case, including when _Ptr is
    /// null.
    /// </summary>
    internal static unsafe void fnb(void** _Ptr)
    {
        if (_Ptr != null)
        {
            uint i = (uint)(*(int*)_Ptr);
            if (i != 0u)
            {
                _Close_dir(i);
            }
        }

        delete((void*)_Ptr, 4u);
    }

    internal static unsafe std.wk* allocate(std.wj* i, uint _Count)
    {
        // 41297762 is the largest count whose 104-byte total fits in 32 bits, so the multiply
        // below cannot wrap. Larger counts go to _Throw_bad_array_new_length instead.
        if (_Count > 41297762u)
        {
            _Throw_bad_array_new_length();
        }

        uint p = _Count * 104u;
        // Blocks of 4096 bytes or more go through _Allocate_manually_vector_aligned and smaller ones
        // through @new. A count of zero allocates nothing and yields null.
        return (std.wk*)((p >= 4096u) ? _Allocate_manually_vector_aligned(p) : ((p != 0) ? @new(p) : null));
    }

    /// <summary>
    /// Divides the signed 64-bit count at _Dur by 36,000,000,000, truncating toward zero, and
    /// stores the quotient as a 32-bit int. For example, 90,000,000,000 gives 2 and -50,000,000,000
    /// gives -1.
    /// </summary>
    internal static unsafe std.chrono.wg* Construct(std.chrono.wg* i, std.chrono.wh* _Dur)
    {
        *(int*)i = (int)(*(long*)_Dur / (3600L * 1000L * 1000L * 10L));
        return i;
    }

    internal static unsafe void Destruct(std.wo* i)
    {
        // Frees the single 104-byte object at offset 4 when that word is nonzero. The size matches
        // the 104-byte element size of allocate(std.wj*).
        uint p = (uint)(*(int*)((nint)i + 4));
        if (p != 0u)
        {
            delete(p, 104u);
        }
    }

    /// <summary>
    /// Capacity in elements is the byte span from first (offset 0) to end (offset 8) divided by 24,
    /// and growth adds half of it. A capacity of 10 grows to 15, and a request of 20 beats 15 and
    /// is returned as is. When adding half would pass 178956970, the largest count allocate accepts
    /// for 24-byte items, that cap is returned instead.
    /// </summary>
    internal static unsafe uint _Calculate_growth(std.wd* i, uint _Newsize)
    {
        uint p = (uint)((*(int*)((nint)i + 8) - *(int*)i) / 24);
        uint q = p >> 1;
        if (p > 178956970u - q)
        {
            return 178956970u;
        }

        uint r = q + p;
        return (r >= _Newsize) ? r : _Newsize;
    }

    /// <summary>
    /// Same pattern as the other allocate overloads, here for 24-byte paths: 178956970 times 24 is
    /// 4294967280, the largest such product that still fits in 32 bits.
    /// </summary>
    internal static unsafe std.experimental.filesystem.v1.path* allocate(std.wi* i, uint _Count)
    {
        if (_Count > 178956970u)
        {
            _Throw_bad_array_new_length();
        }

        uint p = _Count * 24u;
        return (std.experimental.filesystem.v1.path*)((p >= 4096u) ? _Allocate_manually_vector_aligned(p) : ((p != 0) ? @new(p) : null));
    }

    /// <summary>
    /// This wide string keeps its text in the inline buffer while the capacity at offset 20 is
    /// below 8, and the size at offset 16 counts chars. The result is begin plus size*2 minus 2, so
    /// size 3 gives begin + 4, the third char. The string must be nonempty for the result to point
    /// into the text.
    /// </summary>
    internal static unsafe char* back(std.bg* i)
    {
        char* p = (char*)i;
        if (8u <= (uint)(*(int*)((nint)i + 20)))
        {
            p = (char*)(*(int*)i);
        }

        return (char*)(*(int*)((nint)i + 16) * 2 + (nint)p - 2);
    }

    internal static unsafe std._Generic_error_category* foe(std._Generic_error_category* _Val)
    {
        return _Val;
    }

    internal static unsafe std._System_error_category* fof(std._System_error_category* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// fok and gmg only reinterpret the storage address as an int pointer without reading through
    /// it; fol is the one that reads the 32-bit value.
    /// </summary>
    internal static unsafe int* fok(std.cc* _Source)
    {
        return (int*)_Source;
    }

    internal static unsafe int* gmg(std.cc* _Source)
    {
        return (int*)_Source;
    }

    internal static unsafe int fol(uint* _Source)
    {
        return *(int*)_Source;
    }

    internal static unsafe void fou(std.wp* i)
    {
    }

    internal static unsafe RemoveLANRAVEXFileHelper* Construct(RemoveLANRAVEXFileHelper* i)
    {
        *(int*)i = 0;
        *(int*)((nint)i + 4) = 0;
        return i;
    }

    internal static unsafe void Destruct(RemoveLANRAVEXFileHelper* i)
    {
    }

    /// <summary>
    /// Returns null whatever type_info is passed.
    /// </summary>
    internal static unsafe void* _Get_deleter(std._Ref_count_base* i, type_info* A_0)
    {
        return null;
    }

    /// <summary>
    /// The container itself is passed as both the tree and its allocator when _Erase_head tears it
    /// down.
    /// </summary>
    internal static unsafe void Destruct(std.xd* i)
    {
        _Erase_head((std.xw*)i, (std.xx*)i);
    }

    internal static unsafe void Destruct(std.xe* i)
    {
        _Erase_head((std.xr*)i, (std.xt*)i);
    }

    internal static unsafe void Destruct(std.xi* i)
    {
        fqk(i);
    }

    internal static unsafe std.xi* Construct(std.xi* i)
    {
        *(int*)i = 0;
        *(int*)((nint)i + 4) = 0;
        *(int*)((nint)i + 8) = 0;
        return i;
    }

    /// <summary>
    /// Both words are cleared before _Buyheadnode runs, so the size at offset 4 is 0 and only the
    /// head pointer at offset 0 is set afterwards.
    /// </summary>
    internal static unsafe std.xe* Construct(std.xe* i)
    {
        *(int*)i = 0;
        *(int*)((nint)i + 4) = 0;
        *(int*)i = (int)_Buyheadnode((std.xt*)i);
        return i;
    }

    internal static unsafe void Destruct(std.xm* i)
    {
        _Erase_head((std.xw*)i, (std.xx*)i);
    }

    internal static unsafe void Destruct(std.xn* i)
    {
        fqn(i);
    }

    internal static unsafe void Destruct(std.xp* i)
    {
        fqo(i);
    }

    internal static unsafe void Destruct(std.vk* i)
    {
        fqp(i);
    }

    internal static unsafe void Destruct(std.vu* i)
    {
        uint p = (uint)(*(int*)((nint)i + 4));
        if (p != 0u)
        {
            _Decref(p);
        }
    }

    internal static unsafe void Destruct(std.vv* i)
    {
        uint p = (uint)(*(int*)((nint)i + 4));
        if (p != 0u)
        {
            _Decref(p);
        }
    }

    internal static unsafe void Destruct(std.vw* i)
    {
        uint p = (uint)(*(int*)((nint)i + 4));
        if (p != 0u)
        {
            _Decref(p);
        }
    }

    internal static unsafe std.gq* end(std.bf* i, std.gq* p)
    {
        sbyte* q = (sbyte*)i;
        // For narrow strings the inline buffer is used while capacity is below 16. begin and _Eos
        // apply the same test.
        if (16u <= (uint)(*(int*)((nint)i + 20)))
        {
            q = (sbyte*)(*(int*)i);
        }

        *(int*)p = (int)(*(int*)((nint)i + 16) + (nint)q);
        return p;
    }

    /// <summary>
    /// Uses the same capacity test as end, so begin and end always span exactly the size at offset
    /// 16: size 5 gives end = begin + 5.
    /// </summary>
    internal static unsafe std.gq* begin(std.bf* i, std.gq* p)
    {
        sbyte* q = (sbyte*)i;
        if (16u <= (uint)(*(int*)((nint)i + 20)))
        {
            q = (sbyte*)(*(int*)i);
        }

        *(int*)p = (int)q;
        return p;
    }

    /// <summary>
    /// Each of these iterators is a single word that holds only the node or element pointer.
    /// </summary>
    internal static unsafe std.xh* Construct(std.xh* i, std.xq* _Pnode, std.xr* _Plist)
    {
        *(int*)i = (int)_Pnode;
        return i;
    }

    internal static unsafe std.xl* Construct(std.xl* i, std.xv* _Pnode, std.xw* _Plist)
    {
        *(int*)i = (int)_Pnode;
        return i;
    }

    internal static unsafe std.xy* Construct(std.xy* i, sbyte** _Parg, std._Container_base0* _Pvector)
    {
        *(int*)i = (int)_Parg;
        return i;
    }

    /// <summary>
    /// Sets the size and writes a 0 byte at index _New_size so the text stays terminated. With
    /// _New_size 3, the terminator lands in the fourth byte. The buffer must have room for
    /// _New_size + 1 bytes.
    /// </summary>
    internal static unsafe void _Eos(std.bf* i, uint _New_size)
    {
        *(int*)((nint)i + 16) = (int)_New_size;
        sbyte* p = (sbyte*)i;
        if (16u <= (uint)(*(int*)((nint)i + 20)))
        {
            p = (sbyte*)(*(int*)i);
        }

        *(sbyte*)((nint)p + (int)_New_size) = 0;
    }

    internal static unsafe void _Destroy_range(AnalyticsProperty* _First, AnalyticsProperty* _Last, std.xs* _Al)
    {
    }

    internal static unsafe std.xq* _Buyheadnode(std.xt* _Al)
    {
        // Builds the tree's head node. Its three links at 0, 4 and 8 all point to itself, and the
        // bytes at 12 and 13 are set to 1. The byte at 13 is the flag the erase loops in both
        // _Erase_tree overloads stop on.
        std.xq* i = allocate(_Al, 1u);
        *(int*)i = (int)i;
        *(int*)((nint)i + 4) = (int)i;
        *(int*)((nint)i + 8) = (int)i;
        *(sbyte*)((nint)i + 12) = 1;
        *(sbyte*)((nint)i + 13) = 1;
        return i;
    }

    /// <summary>
    /// Offset 0 holds an owned pointer, which is handed to fqn only when it is nonzero.
    /// </summary>
    internal static unsafe void Destruct(std.ya* i)
    {
        uint p = (uint)(*(int*)i);
        if (p != 0u)
        {
            fqn(p);
        }
    }

    internal static unsafe void Destruct(std.yb* i)
    {
        Destruct((std.yc*)i);
    }

    /// <summary>
    /// Precedence makes the subtraction happen before the shift, so the element count is the byte
    /// span divided by 8. A capacity of 8 grows to 12, and 536870911 is the same cap that
    /// allocate(std.xs*) enforces.
    /// </summary>
    internal static unsafe uint _Calculate_growth(std.xi* i, uint _Newsize)
    {
        uint p = (uint)(*(int*)((nint)i + 8) - *(int*)i >> 3);
        uint q = p >> 1;
        if (p > 536870911u - q)
        {
            return 536870911u;
        }

        uint r = q + p;
        return (r >= _Newsize) ? r : _Newsize;
    }

    /// <summary>
    /// 536870911 times 8 is 4294967288, the largest product of 8 that fits in 32 bits.
    /// </summary>
    internal static unsafe AnalyticsProperty* allocate(std.xs* i, uint _Count)
    {
        if (_Count > 536870911u)
        {
            _Throw_bad_array_new_length();
        }

        uint p = _Count * 8u;
        return (AnalyticsProperty*)((p >= 4096u) ? _Allocate_manually_vector_aligned(p) : ((p != 0) ? @new(p) : null));
    }

    /// <summary>
    /// Allocates 24-byte tree nodes; _Buyheadnode(std.xt*) calls it with a count of 1 for the head.
    /// </summary>
    internal static unsafe std.xq* allocate(std.xt* i, uint _Count)
    {
        if (_Count > 178956970u)
        {
            _Throw_bad_array_new_length();
        }

        uint p = _Count * 24u;
        return (std.xq*)((p >= 4096u) ? _Allocate_manually_vector_aligned(p) : ((p != 0) ? @new(p) : null));
    }

    /// <summary>
    /// Same setup as Construct(std.xe*), but the head comes from the 20-byte node allocator.
    /// </summary>
    internal static unsafe std.xm* Construct(std.xm* i, std.xu* _Parg)
    {
        *(int*)i = 0;
        *(int*)((nint)i + 4) = 0;
        *(int*)i = (int)_Buyheadnode((std.xx*)i);
        return i;
    }

    internal static unsafe void Destruct(std.yg* i)
    {
        Destruct((std.yc*)i);
    }

    /// <summary>
    /// Frees the 24-byte block at offset 4 when it is present. The yb and yg destructors both
    /// forward here.
    /// </summary>
    internal static unsafe void Destruct(std.yc* i)
    {
        uint p = (uint)(*(int*)((nint)i + 4));
        if (p != 0u)
        {
            delete(p, 24u);
        }
    }

    /// <summary>
    /// Buys space for _Newcapacity 4-byte elements. First and last start at the block, and end lies
    /// 4 * _Newcapacity bytes on, so 4 elements put end 16 bytes past p.
    /// </summary>
    internal static unsafe void _Buy_raw(std.xn* i, uint _Newcapacity)
    {
        uint* p = allocate((std.xo*)i, _Newcapacity);
        *(int*)i = (int)p;
        *(int*)((nint)i + 4) = (int)p;
        *(int*)((nint)i + 8) = (int)((int)_Newcapacity * 4 + (nint)p);
    }

    /// <summary>
    /// 1073741823 times 4 is 4294967292, so the byte count cannot wrap.
    /// </summary>
    internal static unsafe uint* allocate(std.xo* i, uint _Count)
    {
        if (_Count > 1073741823u)
        {
            _Throw_bad_array_new_length();
        }

        uint p = _Count * 4u;
        return (uint*)((p >= 4096u) ? _Allocate_manually_vector_aligned(p) : ((p != 0) ? @new(p) : null));
    }

    /// <summary>
    /// Same as the pointer overload but with 8-byte items: 5 items span 40 bytes, 40 &gt;&gt; 3 is
    /// 5, and the result is _Dest plus 40.
    /// </summary>
    internal static unsafe AnalyticsProperty* _Uninitialized_move(AnalyticsProperty* _First, AnalyticsProperty* _Last, AnalyticsProperty* _Dest, std.xs* _Al)
    {
        int i = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)i);
        return (AnalyticsProperty*)((i >> 3) * 8 + (nint)_Dest);
    }

    /// <summary>
    /// Frees a subtree. Each pass recurses into the link at offset 8, reads the link at offset 0
    /// before freeing the current 24-byte node, then moves on along that link. The walk ends at the
    /// first node whose byte 13 is nonzero, such as the head from _Buyheadnode, and that node is
    /// not freed here. Recursion covers the offset-8 branches, while the loop covers the offset-0
    /// chain.
    /// </summary>
    internal static unsafe void _Erase_tree(std.xr* i, std.xt* _Al, std.xq* _Rootnode)
    {
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                _Erase_tree(i, _Al, (std.xq*)(*(int*)((nint)_Rootnode + 8)));
                std.xq* p = _Rootnode;
                _Rootnode = (std.xq*)(*(int*)_Rootnode);
                delete((void*)p, 24u);
            }
            while (*(sbyte*)((nint)_Rootnode + 13) == 0);
        }
    }

    internal static unsafe void _Erase_tree(std.xw* i, std.xx* _Al, std.xv* _Rootnode)
    {
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                _Erase_tree(i, _Al, (std.xv*)(*(int*)((nint)_Rootnode + 8)));
                std.xv* p = _Rootnode;
                _Rootnode = (std.xv*)(*(int*)_Rootnode);
                // Same walk as the _Erase_tree above, for 20-byte nodes.
                delete((void*)p, 20u);
            }
            while (*(sbyte*)((nint)_Rootnode + 13) == 0);
        }
    }

    /// <summary>
    /// Builds the same self-linked head as the 24-byte version, from one 20-byte node.
    /// </summary>
    internal static unsafe std.xv* _Buyheadnode(std.xx* _Al)
    {
        std.xv* i = allocate(_Al, 1u);
        *(int*)i = (int)i;
        *(int*)((nint)i + 4) = (int)i;
        *(int*)((nint)i + 8) = (int)i;
        *(sbyte*)((nint)i + 12) = 1;
        *(sbyte*)((nint)i + 13) = 1;
        return i;
    }

    internal static unsafe void fsy(std.yj* i)
    {
    }

    /// <summary>
    /// 214748364 times 20 is 4294967280, the largest product of 20 that fits in 32 bits.
    /// </summary>
    internal static unsafe std.xv* allocate(std.xx* i, uint _Count)
    {
        if (_Count > 214748364u)
        {
            _Throw_bad_array_new_length();
        }

        uint p = _Count * 20u;
        return (std.xv*)((p >= 4096u) ? _Allocate_manually_vector_aligned(p) : ((p != 0) ? @new(p) : null));
    }

    internal static unsafe void Destruct(COMHelper* i)
    {
    }

    internal static unsafe void Destruct(std.yk* i)
    {
        Destruct((std.yl*)i);
    }

    internal static unsafe void Destruct(std.ym* i)
    {
        uint p = (uint)(*(int*)i);
        if (p != 0u)
        {
            dhk(p);
        }
    }

    internal static unsafe void Destruct(std.yn* i)
    {
        uint p = (uint)(*(int*)i);
        if (p != 0u)
        {
            djo(p);
        }
    }

    internal static unsafe void Destruct(std.yo* i)
    {
        Destruct((std.yl*)i);
    }

    /// <summary>
    /// Frees the 20-byte block at offset 4 when present. The yk and yo destructors forward here.
    /// </summary>
    internal static unsafe void Destruct(std.yl* i)
    {
        uint p = (uint)(*(int*)((nint)i + 4));
        if (p != 0u)
        {
            delete(p, 20u);
        }
    }

    internal static unsafe _bstr_t* Construct(_bstr_t* i, sbyte* s)
    {
        _bstr_t.Data_t* p = (_bstr_t.Data_t*)@new(12u);
        bool q = false;
        _bstr_t.Data_t* r;
        try
        {
            if (p != null)
            {
                *(int*)((nint)p + 4) = 0;
                *(int*)((nint)p + 8) = 1;
                *(int*)p = (int)ConvertStringToBSTR(s);
                r = p;
            }
            else
            {
                r = null;
            }

            q = true;
        }
        finally
        {
            if (!q)
            {
                delete((void*)p);
            }
        }

        *(int*)i = (int)r;
        if (r == null)
        {
            _com_issue_error(-2147024882);
        }

        return i;
    }

    /// <summary>
    /// Unlike the narrow overload, this checks the SysAllocString result. A null result for a
    /// non-null s raises the error inside the try, before q is set, so the finally block deletes
    /// the block. When s is null the check is skipped, whatever SysAllocString returns.
    /// </summary>
    internal static unsafe _bstr_t* Construct(_bstr_t* i, char* s)
    {
        _bstr_t.Data_t* p = (_bstr_t.Data_t*)@new(12u);
        bool q = false;
        _bstr_t.Data_t* r;
        try
        {
            if (p != null)
            {
                *(int*)((nint)p + 4) = 0;
                *(int*)((nint)p + 8) = 1;
                char* s2 = SysAllocString(s);
                *(int*)p = (int)s2;
                if (s2 == null && s != null)
                {
                    _com_issue_error(-2147024882);
                }

                r = p;
            }
            else
            {
                r = null;
            }

            q = true;
        }
        finally
        {
            if (!q)
            {
                delete((void*)p);
            }
        }

        *(int*)i = (int)r;
        if (r == null)
        {
            _com_issue_error(-2147024882);
        }

        return i;
    }

    internal static unsafe void _Free(_bstr_t* i)
    {
        // The pointer is cleared after Release so a second call does nothing.
        uint p = (uint)(*(int*)i);
        if (p != 0u)
        {
            Release(p);
            *(int*)i = 0;
        }
    }

    /// <summary>
    /// Frees the string at offset 0 with SysFreeString and passes the pointer at offset 4 to gem.
    /// Each word is cleared afterwards, so a repeat call finds zeros and does nothing.
    /// </summary>
    internal static unsafe void _Free(_bstr_t.Data_t* i)
    {
        uint p = (uint)(*(int*)i);
        if (p != 0u)
        {
            SysFreeString(p);
            *(int*)i = 0;
        }

        uint s = (uint)(*(int*)((nint)i + 4));
        if (s != 0u)
        {
            gem(s);
            *(int*)((nint)i + 4) = 0;
        }
    }

    internal static unsafe uint GetAdaptersInfo(NetworkInfoHelper* i, uint* ulOutBufLen)
    {
        // The size argument is in/out. Callers are expected to pass the current buffer size and
        // read back the required size when the buffer at offset 36 is too small, then allocate
        // that size with AllocateAdaptersInfoBuffer.
        return GetAdaptersInfo(*(int*)((nint)i + 36), ulOutBufLen);
    }

    /// <summary>
    /// HeapAlloc with flags 0 on the process heap returns uninitialized memory or null on failure.
    /// The pointer is stored at offset 36, the buffer GetAdaptersInfo hands to the system call.
    /// </summary>
    internal static unsafe void AllocateAdaptersInfoBuffer(NetworkInfoHelper* i, uint ulOutBufLen)
    {
        *(int*)((nint)i + 36) = (int)HeapAlloc(GetProcessHeap(), 0u, ulOutBufLen);
    }

    internal static unsafe int InitializeCOM(COMHelper* i)
    {
        // Flag 0 is COINIT_MULTITHREADED. Every successful call needs a matching CoUninitialize,
        // which UninitializeCOM issues.
        return CoInitializeEx(null, 0u);
    }

    /// <summary>
    /// The HRESULT from CoInitializeSecurity is dropped, while InitializeCOM and SetProxyBlanket
    /// both return theirs.
    /// </summary>
    internal static unsafe void InitializeCOMSecurity(COMHelper* i)
    {
        CoInitializeSecurity(null, -1, null, null, 0u, 3u, null, 0u, null);
    }

    /// <summary>
    /// Passes the interface pointer stored at pSvc to CoSetProxyBlanket and returns its HRESULT to
    /// the caller.
    /// </summary>
    internal static unsafe int SetProxyBlanket(COMHelper* i, IWbemServices** pSvc)
    {
        return CoSetProxyBlanket(*(int*)pSvc, 10u, 0u, null, 3u, 3u, null, 0u);
    }

    internal static unsafe void UninitializeCOM(COMHelper* i)
    {
        CoUninitialize();
    }

    internal static unsafe void Destruct(std.zc* i)
    {
        Destruct((std.zd*)i);
    }

    /// <summary>
    /// Frees the 12-byte block at offset 4 when present. The zc destructor forwards here.
    /// </summary>
    internal static unsafe void Destruct(std.zd* i)
    {
        uint p = (uint)(*(int*)((nint)i + 4));
        if (p != 0u)
        {
            delete(p, 12u);
        }
    }

    /// <summary>
    /// 357913941 times 12 is 4294967292. This allocator provides the list's 12-byte sentinel.
    /// </summary>
    internal static unsafe std.yz* allocate(std.za* i, uint _Count)
    {
        if (_Count > 357913941u)
        {
            _Throw_bad_array_new_length();
        }

        uint p = _Count * 12u;
        return (std.yz*)((p >= 4096u) ? _Allocate_manually_vector_aligned(p) : ((p != 0) ? @new(p) : null));
    }

    internal static unsafe void Destruct(std.ep* i)
    {
        std.ep* p = (std.ep*)((nint)i + 96);
        fya(p);
        gey((std.bn*)p);
    }

    internal static unsafe void Destruct(CGenericNotificationManager.ScopeToaster* i)
    {
        efw(efq(), (uint*)i);
    }

    /// <summary>
    /// The code is shifted by 15 before matching. For example, -15 gives 117, -12 gives 145, -8 and
    /// -9 both give 136, and -1 gives 131. Any other code, including -14, -13 and 0, gives 146.
    /// </summary>
    internal static int fwf(int code)
    {
        return (code + 15) switch
        {
            0 => 117,
            3 => 145,
            4 => 144,
            5 => 137,
            6 => 136,
            7 => 136,
            8 => 135,
            9 => 135,
            10 => 135,
            11 => 134,
            12 => 133,
            13 => 132,
            14 => 131,
            _ => 146,
        };
    }

    /// <summary>
    /// A null impl is ignored; otherwise fxe runs on it with 0.
    /// </summary>
    internal static unsafe void fwi(WindowsAccessGateway* impl)
    {
        if (impl != null)
        {
            fxe(impl, 0);
        }
    }

    internal static unsafe void Destruct(std.zj* i)
    {
        fye(i);
    }

    internal static unsafe void Destruct(std.zk* i)
    {
        fyf(i);
    }

    internal static unsafe void Destruct(std.yy* i)
    {
        _Tidy(i);
    }

    internal static unsafe void push_back(std.zg* i, _WINDOWS_ACCESS_GATEWAY_DLL_INFO* p)
    {
        std.zg* i2 = (std.zg*)((nint)i + 4);
        uint q = (uint)(*(int*)i2);
        // While last differs from end there is spare capacity, so the item is built in place and
        // last moves one 52-byte element on. Otherwise _Emplace_reallocate reallocates.
        if ((int)q != *(int*)((nint)i + 8))
        {
            _WINDOWS_ACCESS_GATEWAY_DLL_INFO** r = (_WINDOWS_ACCESS_GATEWAY_DLL_INFO**)i2;
            _Construct_in_place(*(int*)r, p);
            *(int*)r = *(int*)r + 52;
        }
        else
        {
            _Emplace_reallocate(i, q, p);
        }
    }

    internal static unsafe void Destruct(std.zg* i)
    {
        fyi(i);
    }

    internal static unsafe std.zm* Construct(std.zm* i, sbyte* _Parg, std._Container_base0* _Pvector)
    {
        *(int*)i = (int)_Parg;
        return i;
    }

    internal static unsafe std.zi* Construct(std.zi* i, AccessGatewayPrompt* _Parg, std._Container_base0* _Pvector)
    {
        *(int*)i = (int)_Parg;
        return i;
    }

    internal static unsafe void _Alloc_sentinel_and_proxy(std.yy* i)
    {
        // The list's sentinel is a 12-byte node whose two links point at itself. _Tidy frees the
        // nodes and then this sentinel.
        std.yz* p = allocate((std.za*)i, 1u);
        *(int*)p = (int)p;
        *(int*)((nint)p + 4) = (int)p;
        *(int*)i = (int)p;
    }

    /// <summary>
    /// _Free_non_head starts from the sentinel, so it must run before the sentinel itself is
    /// deleted with the same 12-byte size it was allocated with.
    /// </summary>
    internal static unsafe void _Tidy(std.yy* i)
    {
        _Free_non_head((std.za*)i, *(int*)i);
        delete((void*)(*(int*)i), 12u);
    }

    internal static unsafe std.bg* erase(std.bg* i, uint _Off)
    {
        // An offset past the current size goes to _Xran. Otherwise the text is cut to _Off chars and
        // terminated there.
        if ((uint)(*(int*)((nint)i + 16)) < _Off)
        {
            _Xran();
        }

        *(int*)((nint)i + 16) = (int)_Off;
        // With size 10 and _Off 4, the size becomes 4 and a 0 char goes at byte offset 8 of the
        // data. An _Off equal to the size is accepted and only rewrites the terminator.
        char* p = (char*)i;
        if (8u <= (uint)(*(int*)((nint)i + 20)))
        {
            p = (char*)(*(int*)i);
        }

        *(short*)((int)(_Off * 2u) + (nint)p) = 0;
        return i;
    }

    internal static unsafe void Destruct(std.zo* i)
    {
        uint p = (uint)(*(int*)i);
        if (p != 0u)
        {
            fye(p);
        }
    }

    /// <summary>
    /// Capacity is counted in 52-byte elements and capped at 82595524, the same limit
    /// allocate(std.zn*) enforces. A capacity of 4 grows to 6.
    /// </summary>
    internal static unsafe uint _Calculate_growth(std.zg* i, uint _Newsize)
    {
        uint p = (uint)((*(int*)((nint)i + 8) - *(int*)i) / 52);
        uint q = p >> 1;
        if (p > 82595524u - q)
        {
            return 82595524u;
        }

        uint r = q + p;
        return (r >= _Newsize) ? r : _Newsize;
    }

    /// <summary>
    /// 82595524 times 52 is 4294967248, the largest product of 52 that fits in 32 bits.
    /// </summary>
    internal static unsafe _WINDOWS_ACCESS_GATEWAY_DLL_INFO* allocate(std.zn* i, uint _Count)
    {
        if (_Count > 82595524u)
        {
            _Throw_bad_array_new_length();
        }

        uint p = _Count * 52u;
        return (_WINDOWS_ACCESS_GATEWAY_DLL_INFO*)((p >= 4096u) ? _Allocate_manually_vector_aligned(p) : ((p != 0) ? @new(p) : null));
    }

    /// <summary>
    /// Elements here are single bytes, so _Newcapacity is used directly as the byte count, and end
    /// is p plus _Newcapacity.
    /// </summary>
    internal static unsafe void _Buy_raw(std.zj* i, uint _Newcapacity)
    {
        void* p = ((_Newcapacity >= 4096u) ? _Allocate_manually_vector_aligned(_Newcapacity) : ((_Newcapacity != 0) ? @new(_Newcapacity) : null));
        *(int*)i = (int)p;
        *(int*)((nint)i + 4) = (int)p;
        *(int*)((nint)i + 8) = (int)((nint)p + (int)_Newcapacity);
    }

    internal static unsafe void Destruct(std.zq* i)
    {
        uint p = (uint)(*(int*)i);
        if (p != 0u)
        {
            fyf(p);
        }
    }

    /// <summary>
    /// Buys _Newcapacity 4-byte pointer slots, with end 4 * _Newcapacity bytes past the block.
    /// </summary>
    internal static unsafe void _Buy_raw(std.zk* i, uint _Newcapacity)
    {
        void*** p = allocate((std.zl*)i, _Newcapacity);
        *(int*)i = (int)p;
        *(int*)((nint)i + 4) = (int)p;
        *(int*)((nint)i + 8) = (int)((int)_Newcapacity * 4 + (nint)p);
    }

    internal static unsafe void*** allocate(std.zl* i, uint _Count)
    {
        if (_Count > 1073741823u)
        {
            _Throw_bad_array_new_length();
        }

        uint p = _Count * 4u;
        return (void***)((p >= 4096u) ? _Allocate_manually_vector_aligned(p) : ((p != 0) ? @new(p) : null));
    }

    internal static unsafe void fzt(std.zr* i)
    {
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool _Within_limits(sbyte** __unnamed000, sbyte* _Val)
    {
        // An sbyte always lies between -128 and 127, so this returns true for every value.
        sbyte p = *_Val;
        return p >= -128 && p <= 127;
    }

    internal static unsafe void delete(void* A_0, void* A_1, c.__clr_placement_new_t A_2)
    {
    }

    internal static unsafe void push_back(std.et* i, VersionRule* p)
    {
        uint q = (uint)(*(int*)((nint)i + 4));
        // The same append rule as the push_back above, applied to 48-byte VersionRule slots.
        if ((int)q != *(int*)((nint)i + 8))
        {
            _Emplace_back_with_unused_capacity(i, p);
        }
        else
        {
            _Emplace_reallocate(i, q, p);
        }
    }

    /// <summary>
    /// Builds the new VersionRule in the slot at last (offset 4) and then advances last by 48
    /// bytes. The caller must already have checked that last differs from end, as push_back does.
    /// </summary>
    internal static unsafe void _Emplace_back_with_unused_capacity(std.et* i, VersionRule* p)
    {
        _Construct_in_place(*(int*)((nint)i + 4), p);
        *(int*)((nint)i + 4) = *(int*)((nint)i + 4) + 48;
    }

    internal static unsafe void Destruct(std.et* i)
    {
        dji(i);
    }

    /// <summary>
    /// All three words null means an empty vector with no capacity. Its first growth gets whatever
    /// _Calculate_growth computes from 0, which is _Newsize itself.
    /// </summary>
    internal static unsafe std.et* Construct(std.et* i)
    {
        *(int*)i = 0;
        *(int*)((nint)i + 4) = 0;
        *(int*)((nint)i + 8) = 0;
        return i;
    }

    internal static unsafe void Destruct(std.eu* i)
    {
        djj(i);
    }

    internal static unsafe std.eu* Construct(std.eu* i)
    {
        *(int*)i = 0;
        *(int*)((nint)i + 4) = 0;
        *(int*)((nint)i + 8) = 0;
        return i;
    }

    internal static unsafe uint _Calculate_growth(std.et* i, uint _Newsize)
    {
        // 48-byte elements are capped at 89478485, since 89478485 times 48 is 4294967280. A
        // capacity of 1 adds 0 (1 >> 1), so a request of 2 wins and 2 is returned; a capacity of 4
        // grows to 6.
        uint p = (uint)((*(int*)((nint)i + 8) - *(int*)i) / 48);
        uint q = p >> 1;
        if (p > 89478485u - q)
        {
            return 89478485u;
        }

        uint r = q + p;
        return (r >= _Newsize) ? r : _Newsize;
    }

    [System.Security.SecurityCritical]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
    internal static unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* pExPtrs)
    {
        // The first word of the exception pointers is the exception record. A record whose first
        // field differs from the one code tested here returns 0, the filter value that lets the
        // search go on. On a match, the record and the context pointer from the second word are
        // stored as the current exception before terminate is called.
        EHExceptionRecord* i = (EHExceptionRecord*)(*(int*)pExPtrs);
        if (*(int*)i != -529697949)
        {
            return 0;
        }

        *(int*)__current_exception() = (int)i;
        int p = *(int*)((nint)pExPtrs + 4);
        *(int*)__current_exception_context() = p;
        terminate();
        return 0;
    }

    internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException)
    {
        // Both the first exception and the one raised later travel inside one
        // ModuleLoadExceptionHandlerException with a fixed message.
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }

    internal static void RegisterModuleUninitializer(System.EventHandler handler)
    {
        // Handlers added here are the ones ModuleUninitializer runs on unload;
        // InitializeUninitializer adds DomainUnload this way.
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe System.Guid FromGUID(_GUID* guid)
    {
        // Copies a native GUID field by field: a 32-bit value at offset 0, two 16-bit values at 4
        // and 6, then the eight bytes 8 through 15, in the order the System.Guid constructor takes
        // them.
        return new System.Guid((uint)(*(int*)guid), *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        // Only reasons 0 and 1 yield false; every other value yields true.
        switch (__scrt_native_dllmain_reason)
        {
            case 0u:
            case 1u:
                return false;
        }

        return true;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe int DoNothing(void* cookie)
    {
        System.GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [System.Security.SecuritySafeCritical]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        // True when a per-process part exists but is not yet initialized, or when a native part
        // exists, is not initialized and the native startup state is still 0. Once that state is
        // nonzero, the native branch alone never asks for initialization.
        return (HasPerProcess() && !InitializedPerProcess) || (HasNative() && !InitializedNative && __scrt_current_native_startup_state == 0);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool NeedsUninitialization()
    {
        return Entered;
    }

    internal static void gcs()
    {
        // gcs through gcy each reset one static to 0 or false. gcs and gct clear Initialized and
        // Uninitialized, the two flags DomainUnload tests before doing any cleanup.
        Initialized = 0;
    }

    internal static void gct()
    {
        Uninitialized = 0;
    }

    internal static void gcu()
    {
        deu = false;
    }

    internal static void gcv()
    {
        dev = 0;
    }

    internal static void gcw()
    {
        des = 0;
    }

    internal static void gcx()
    {
        dej = 0;
    }

    internal static void gcy()
    {
        dem = 0;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* i)
    {
        // The failure text for this step goes to gdp before InitializeDefaultDomain runs.
        gdp((zw*)i, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultDomain();
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void InitializeUninitializer(CrtImplementationDetails.LanguageSupport* i)
    {
        gdp((zw*)i, "The C++ module failed to load during registration for the unload events.\n");
        // Once DomainUnload is registered, unload events reach the Initialized and Uninitialized
        // checks there.
        RegisterModuleUninitializer(new System.EventHandler(DomainUnload));
    }

    [System.Security.SecurityCritical]
    internal static void UninitializeAppDomain()
    {
        // DomainUnload calls this for every domain, before it decides whether the default domain
        // should also be torn down.
        _app_exit_callback();
    }

    [System.Security.SecurityCritical]
    internal static unsafe int _UninitializeDefaultDomain(void* cookie)
    {
        // _exit_callback runs first, and only then is the per-process flag cleared.
        // InitializedNative is cleared on every path, while the native shutdown is conditional.
        _exit_callback();
        InitializedPerProcess = false;
        // Native runtime shutdown and the reset of the startup state happen only when
        // InitializedNativeFromCCTOR shows this module performed the native start. After that,
        // InitializedNativeFromCCTOR is cleared so it cannot run twice.
        if (InitializedNativeFromCCTOR)
        {
            _cexit();
            __scrt_current_native_startup_state = 0;
            InitializedNativeFromCCTOR = false;
        }

        InitializedNative = false;
        return 0;
    }

    [System.Runtime.ConstrainedExecution.PrePrepareMethod]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical]
    internal static void DomainUnload(object source, System.EventArgs arguments)
    {
        // The exchange on Uninitialized lets only the first event run this body. Cleanup also
        // requires Initialized to be nonzero.
        if (Initialized != 0 && System.Threading.Interlocked.Exchange(ref Uninitialized, 1) == 0)
        {
            // The count is taken before the callbacks run. Only the call that brings AllDomainsCount
            // to zero goes on to UninitializeDefaultDomain, and it does so after
            // UninitializeAppDomain.
            bool lastDomain = System.Threading.Interlocked.Decrement(ref AllDomainsCount) == 0;
            UninitializeAppDomain();
            if (lastDomain)
            {
                UninitializeDefaultDomain();
            }
        }
    }
}
