/*
 * Collects ID3Error items in a list and acts as its own enumerator, so a foreach walks them
 * through one shared index. GetEnumerator rewinds that index and returns this same object, so two
 * walks over one collection must not overlap.
 */
using System.Collections;

namespace ID3Lib
{
    public class ErrorCollection : IEnumerator
    {
        private ArrayList _Errors = new ArrayList();
        /// <summary>
        /// -1 means before the first item, and Current is only valid after MoveNext has returned
        /// true.
        /// </summary>
        private int _Index = -1;

        internal void Add(ID3Error item)
        {
            _Errors.Add(item);
        }

        public void Clear()
        {
            _Errors.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            // Each walk starts from the first item, even when the last one was left early.
            Reset();
            return this;
        }

        public bool MoveNext()
        {
            _Index++;
            if (_Index < _Errors.Count)
            {
                return true;
            }
            else
            {
                // Running off the end rewinds to -1, so the next MoveNext starts again at the
                // first item.
                Reset();
                return false;
            }
        }

        public void Reset()
        {
            _Index = -1;
        }

        public int Count
        {
            get
            {
                return _Errors.Count;
            }
        }

        public object Current
        {
            get
            {
                return _Errors[_Index];
            }
        }

        public ID3Error[] List
        {
            get
            {
                // Copies into a typed array, so three stored errors give a new three-element
                // ID3Error array.
                return (ID3Error[])_Errors.ToArray(typeof(ID3Error));
            }
        }
    }
}
