/*
 * A generic contract with Put, Get, Head, IsEmpty and Clear over elements of T.
 */
namespace Sylelia
{
    public interface IQueue<T>
    {
        void Put(T _element);
        T Get();
        T Head();
        bool IsEmpty();
        void Clear();
    }
}
