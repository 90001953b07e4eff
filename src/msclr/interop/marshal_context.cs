/*
 * Disposable holders for native string buffers, plus a context that disposes a list of them
 * together. context_node_unicode copies a managed string into unmanaged memory as UTF-16 and
 * writes the pointer into the caller's slot; the buffer is freed by Dispose or, failing that, by
 * the finalizer. marshal_context disposes each IDisposable entry in _clean_up_list when it is
 * disposed and skips entries that are not disposable.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal class context_node_base
    {
        public static bool _Needs_Context = true;
    }

    internal unsafe class context_node_ansi : context_node_base, IDisposable
    {
        private sbyte* _ptr;

        ~context_node_ansi()
        {
            Dispose(false);
        }

        private void free_buffer()
        {
            Module1.free_native(_ptr);
            GC.KeepAlive(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            free_buffer();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    internal unsafe class context_node_unicode : context_node_base, IDisposable
    {
        private IntPtr _ip;

        /// <summary>
        /// A null string yields a zero pointer, which is what free_buffer checks before freeing.
        /// </summary>
        public context_node_unicode(char** _to_object, string _from_object)
        {
            _ip = Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip.ToPointer();
            GC.KeepAlive(this);
        }

        ~context_node_unicode()
        {
            Dispose(false);
        }

        private void free_buffer()
        {
            // A zero pointer means no buffer was allocated, so there is nothing to free.
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
            }
            GC.KeepAlive(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            free_buffer();
        }

        /// <summary>
        /// Frees the buffer now and suppresses the finalizer so it is not freed again there.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    internal class marshal_context : IDisposable
    {
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        private void clean_up()
        {
            foreach (object cleanup in _clean_up_list)
            {
                IDisposable disposable = cleanup as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Only the disposing path walks the list; nodes left undisposed rely on their own
        /// finalizers.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                clean_up();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
