namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// This is the interface, not the implementation, for the one, two, three, four, or n-dimension storage element for the 
    /// FM client.  This interface should be implemented to use this type of storage element for FM. 
    /// </summary>
    public interface SliceInterface<T> {

        /// <summary>
        /// Storage is a grid, and the single-index accessor reads it as one flattened sequence.
        /// </summary>
        int getMemorySize( );
        string getTypeName( );
        /// <param name="flatIndex">
        /// index is the location in the array we are returning, with multiple dimensions folded on top of each other.
        /// </param>
        T this[int flatIndex] {
            get;
            set;
        }
        T this[int row, int column] {
            get;
            set;
        }

        T[] getRow( int row );
        /// <summary>
        /// setRow overwrites the row in place, insertRow shifts the later rows, and addRow appends
        /// and returns the new row's index.
        /// </summary>
        void setRow( int row, T[] contents );
        void insertRow( int row, T[] contents );
        void deleteRow( int row );
        int addRow( T[] contents );

        T[] getColumn( int column );
        void setColumn( int column, T[] contents );
        void insertColumn( int column, T[] contents );
        void deleteColumn( int column );
        int addColumn( T[] contents );

        /// <summary>
        /// expand returns a count or index, while shrink returns nothing.
        /// </summary>
        int expand( int numAdditional );
        void shrink( int numTrim );
        bool isEmpty( );
    }
}
