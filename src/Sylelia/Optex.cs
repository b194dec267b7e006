/*
 * Mutual-exclusion lock that claims ownership through atomic updates on the state integer and
 * parks contending threads on a Semaphore. Enter loops: it ORs a mask into state and owns the lock
 * if the masked prior value was clear; otherwise it tries to record itself as a waiter by CAS and
 * blocks on the semaphore before retrying. Exit clears bits with an AND and, when the prior state
 * differs from a stored value, CASes the count down and releases the semaphore.
 */
namespace Sylelia {
  using System.Threading;

  public sealed class Optex : System.IDisposable {
    private const int ExitState = 0;
    private const int LockState = 1;
    private const int RequestState = 2;
    private int state;
    private Semaphore semaphore = new Semaphore(App2.BinaryResources.ReadInt32(7204), App2.BinaryResources.ReadInt32(7208));

    public Optex() {
    }

    public void Dispose() {
      if (semaphore != null) {
        semaphore.Close();
        semaphore = null;
      }
    }

    public void Enter() {
      // Must pair with EndCriticalRegion in Exit on the same thread, telling the host that an
      // abort while holding the lock could affect other threads.
      Thread.BeginCriticalRegion();

      while (true) {
        int previous = InterlockedOr(ref state, App2.BinaryResources.ReadInt32(7168));
        
        if ((previous & App2.BinaryResources.ReadInt32(7172)) == 0) {
          break;
        } else {
          // If this CAS fails because state changed meanwhile, the loop retries at once without
          // blocking.
          if (CompareAndSwap(
            ref state,
            previous, previous + App2.BinaryResources.ReadInt32(7176)
          )) {
            bool acquired = semaphore.WaitOne();
          }
        }
      }
    }

    public void Exit() {
      int previous = InterlockedAnd(
        ref state,
        App2.BinaryResources.ReadInt32(7180)
      );

      if (previous != App2.BinaryResources.ReadInt32(7184)) {
        previous &= App2.BinaryResources.ReadInt32(7188);

        // The semaphore is released only when this CAS succeeds, so a failed swap leaves any
        // parked thread waiting.
        if (CompareAndSwap(ref state,
          previous & App2.BinaryResources.ReadInt32(7192), previous - App2.BinaryResources.ReadInt32(7196)
        )) {
          int released = semaphore.Release(App2.BinaryResources.ReadInt32(7200));
        }
      }

      Thread.EndCriticalRegion();
    }

    private static int InterlockedAnd(ref int target, int mask) {
      int expected;
      int current = target;

      do {
        expected = current;
        // Returns the value target held before the successful update, because CompareExchange
        // hands back the old value and the loop exits only when it matched expected.
        current = Interlocked.CompareExchange(ref target, expected & mask, expected);
      } while (expected != current);

      return current;
    }

    private static int InterlockedOr(ref int target, int mask) {
      int expected;
      int current = target;

      do {
        expected = current;
        current = Interlocked.CompareExchange(ref target, expected | mask, expected);
      } while (expected != current);

      return current;
    }

    private static bool CompareAndSwap(ref int target, int comparand, int value) {
      return Interlocked.CompareExchange(ref target, value, comparand) == comparand;
    }

    private static bool CompareAndSwap(ref int target, int comparand, int value, out int original) {
      original = Interlocked.CompareExchange(ref target, value, comparand);
      return original == comparand;
    }
  }
}
