/*
 * Base for two-dimensional slices of a query. It keeps the slice's row and column counts and the
 * query's row and column chunks. Its generic getters and setters map slice coordinates to query
 * indices before reading or writing any SliceInterface array.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	public abstract class ModelSlice
	{
		protected int	_rows;
		protected int	_columns;
		protected QueryChunk _rqc, _cqc;

		public int rows { get { return _rows; } }
		public int columns { get { return _columns; } }

		public ModelSlice(int rows, int columns, Query query)
		{
			_rows = rows;
			_columns = columns;
			if (query != null)
			{
				_rqc = query.rowQueryChunk;
				_cqc = query.columnQueryChunk;
			}
		}

		#region Member array getters/setters
		protected T getArrayItem<T>(SliceInterface<T> array, QueryCoordinate qcoord)
		{
			int qrow, qcolumn;
			getQueryIndex(qcoord.row, qcoord.column, out qrow, out qcolumn);

			return array[qrow, qcolumn];
		}

		internal abstract RowContentsCache.ModelSliceRow getRow(int row);
		internal abstract void setRow(int row, RowContentsCache.ModelSliceRow mRow);

		protected void setArrayItem<T>(SliceInterface<T> array, QueryCoordinate qcoord, T tvalue)
		{
			int qrow, qcolumn;
			getQueryIndex(qcoord.row, qcoord.column, out qrow, out qcolumn);

			array[qrow, qcolumn] = tvalue;
		}

		/// <summary>
		/// Each axis is mapped on its own: when the query or that axis's chunk is null, the
		/// coordinate passes through unchanged, so row 3 stays index 3.
		/// </summary>
		private void getQueryIndex(int row, int column, out int qirow, out int qicolumn)
		{
			if (_rqc != null)
			{
				qirow = _rqc.getQueryIndex(row);
			}
			else
			{
				qirow = row;
			}
			if (_cqc != null)
			{
				qicolumn = _cqc.getQueryIndex(column);
			}
			else
			{
				qicolumn = column;
			}
		}
		#endregion
	}
}
