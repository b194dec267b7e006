/*
 * Keeps one shared Root per process, created on first request with double-checked locking; its
 * root field starts out referring to the same list object as HeaderList.
 */
using System;
using System.Collections.Generic;

namespace SYLELIA.NW
{
    public class Root
    {
        public object root;
        public System.Collections.Generic.List<FixHeaderClass> HeaderList;

        /// <summary>
        /// Volatile so a thread reading it without the lock sees a fully built instance.
        /// </summary>
        private static volatile Root instance;

        private Root()
        {
            HeaderList = new List<FixHeaderClass>();
            root = HeaderList;
        }

        private static readonly object syncRoot = new Object();

        public static Root getInstance()
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    // Checked again under the lock because two threads may both pass the outer
                    // check.
                    if (instance == null)
                        instance = new Root();
                }
            }

            return instance;
        }
    }
}
