/*
 * Lazily creates one process-wide header list and hands out the same Root to every caller;
 * getInstance creates it under a lock on first use.
 */
using System;
using System.Collections.Generic;

namespace SYLELIA.BASIS
{
    public class Root
    {
        public object root;
        public List<FixHeaderClass> HeaderList;
        private static volatile Root instance;

        private Root()
        {
            this.HeaderList = new List<FixHeaderClass>();
            // root and HeaderList refer to one list object, so changes through either are seen by
            // both.
            this.root = HeaderList;
        }

        private static readonly object syncRoot = new Object();

        public static Root getInstance()
        {
            if (instance == null)
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
                    // Now, no two threads will be here at the same time
                    if (instance == null)
                    {
                        instance = new Root();
                    }
                }
                finally 
                {
                    // Exit runs only if Enter took the lock.
                    if (lockTaken)
                        System.Threading.Monitor.Exit(syncRoot);
                }
            }
            return instance;
        }
    }
}
