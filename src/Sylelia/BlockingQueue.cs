/*
 * Thread-safe FIFO queue: a LinkedList holds the elements, every access runs inside RunLocked
 * under an Optex, and an AutoResetEvent set by Put wakes blocked consumers. Get and Head never
 * block and return default(T) when empty, which a caller cannot tell apart from a stored default
 * value. The two Wait methods retry a locked dequeue and block on the event between attempts, one
 * until a time limit passes and one until another wait handle fires.
 */
namespace Sylelia {
  using System;
  using System.Collections.Generic;
  using System.Threading;

  public class BlockingQueue<T> : IQueue<T> {
    private Optex optex;
    private LinkedList<T> list;
    private AutoResetEvent signal;

    public BlockingQueue() {
      optex = new Optex();
      list = new LinkedList<T>();
      signal = new AutoResetEvent(App2.BinaryResources.ReadInt32(7164) != 0);
    }

    public void Put(T _element) {
      RunLocked(() => {
        LinkedListNode<T> node = list.AddLast(_element);
        // Several Puts before anyone waits collapse into one signal on the AutoResetEvent, which
        // is harmless because waiters recheck the list on every pass.
        bool signaled = signal.Set();
      });
    }

    public T Get() {
      T result = default(T);

      RunLocked(Run);

      void Run() {
        if (list.First != null) {
          result = list.First.Value;
          list.RemoveFirst();
        }
      }

      return result;
    }

    public bool Wait(out T _element, int _timeout) {
      Clock clock = default(Clock);
      QueueAction action = null;
      bool success = App2.BinaryResources.ReadInt32(7124) != 0;
      T element = default(T);

      void TryDequeue() {
        if (list.Count > App2.BinaryResources.ReadInt32(22120)) {
          if (list.First != null) {
            element = list.First.Value;
            list.RemoveFirst();
            success = App2.BinaryResources.ReadInt32(22124) != 0;
          }
        }
      }

      clock = new Clock(App2.BinaryResources.ReadInt32(7128) != 0);

      do {
        if (action == null) {
          // The delegate is built once and reused; its local function writes element and success
          // through the shared closure.
          action = new QueueAction(TryDequeue);
        }

        RunLocked(action);

        if (success) {
          break;
        } else {
          // Blocks for _timeout divided by a stored divisor, waking early on Put; the loop stops
          // once Clock reports _timeout milliseconds elapsed, so the total wait can overrun by up
          // to one slice.
          bool signaled = signal.WaitOne(_timeout / App2.BinaryResources.ReadInt32(7132), App2.BinaryResources.ReadInt32(7136) != 0);
        }
      } while (clock.TotalMilliseconds < _timeout);

      _element = element;
      return success;
    }

    public bool Wait(out T _element, WaitHandle _cancelEvent) {
      QueueAction action = null;
      bool success = App2.BinaryResources.ReadInt32(7140) != 0;
      T element = default(T);

      void TryDequeue() {
        if (list.Count > App2.BinaryResources.ReadInt32(22128)) {
          if (list.First != null) {
            element = list.First.Value;
            list.RemoveFirst();
            success = App2.BinaryResources.ReadInt32(22132) != 0;
          }
        }
      }

      WaitHandle[] handles = new WaitHandle[App2.BinaryResources.ReadInt32(7144)];
      handles[App2.BinaryResources.ReadInt32(7148)] = _cancelEvent;
      handles[App2.BinaryResources.ReadInt32(7152)] = signal;

      int index;

      do {
        if (action == null) {
          action = new QueueAction(TryDequeue);
        }

        RunLocked(action);

        if (success) {
          break;
        } else {
          // WaitAny returns the index of the signaled handle; the loop ends only when that index
          // is 0, and the method then returns false with element left at default(T).
          index = WaitHandle.WaitAny(handles);
        }
      } while (index != 0);

      _element = element;
      return success;
    }

    public T Head() {
      T result = default(T);

      RunLocked(ReadHead);

      void ReadHead() {
        if (list.First != null) {
          result = list.First.Value;
        }
      }

      return result;
    }

    public bool IsEmpty() {
      bool empty = App2.BinaryResources.ReadInt32(7156) != 0;

      RunLocked(() => {
        empty = list.Count == App2.BinaryResources.ReadInt32(22136);
      });

      return empty;
    }

    public bool Contains(T _element) {
      bool found = App2.BinaryResources.ReadInt32(7160) != 0;

      RunLocked(() => {
        found = list.Contains(_element);
      });

      return found;
    }

    public void Clear() {
      RunLocked(ClearList);

      void ClearList() {
        list.Clear();
      }
    }

    /// <summary>
    /// Exit sits in finally, so the lock is released even when the action throws.
    /// </summary>
    private void RunLocked(QueueAction action) {
      try {
        optex.Enter();
        action();
      } finally {
        optex.Exit();
      }
    }

    private delegate void QueueAction();
  }
}
