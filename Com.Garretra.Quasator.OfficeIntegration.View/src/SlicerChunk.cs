/*
 * Lays out a list of slicers as a grid of cells and maps between slicer ordinals and 1-based cell
 * positions within that grid, where each slicer is a member label with an optional dimension
 * label. The constructor filters slicers through the hide settings and builds two lookup arrays
 * between slicer ordinals and display ordinals, which are positions among visible slicers only.
 * Every placement method works on display ordinals, so hidden slicers leave no gap. Slicers run
 * across when horizontal and down otherwise, separated by spacer cells, and once the visible count
 * exceeds a positive wrap threshold they wrap into further lines. populate writes labels where the
 * row and column methods place them, and getOrdinal inverts that mapping from a cell back to a
 * slicer ordinal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class SlicerChunk : Chunk
    {
        /// <summary>
        /// When true, slicers sit side by side across columns; otherwise they stack down rows.
        /// </summary>
        private bool horizontal
        {
            get => _horizontal;
            set => _horizontal = value;
        }

        /// <summary>
        /// Negative stored values read as 0, so every layout calculation and isOriginal see a
        /// spacer of at least 0, while _spacer keeps whatever was set.
        /// </summary>
        private int spacer
        {
            get => _spacer < 0 ? 0 : _spacer;
            set => _spacer = value;
        }

        /// <summary>
        /// Where the dimension label sits next to its member label. Top and Bottom make each slicer
        /// 1 cell wide and 2 high, Left and Right make it 2 wide and 1 high, and Hidden leaves only
        /// the 1x1 member cell.
        /// </summary>
        public enum DimensionsLoc
        {
            Top,
            Bottom,
            Left,
            Right,
            Hidden
        }

        public DimensionsLoc dimensionsLoc
        {
            get => _dimensionsLoc;
            set => _dimensionsLoc = value;
        }

        /// <summary>
        /// A value of 0 or less turns wrapping off. Wrapping starts only when the visible slicers
        /// strictly exceed it, so 3 slicers with a threshold of 3 stay on one line.
        /// </summary>
        private int wrapThreshold
        {
            get => _wrapThreshold;
            set => _wrapThreshold = value;
        }

        /// <summary>
        /// Defaults to Left. Together with the zero defaults of the other settings, this makes
        /// isOriginal return true for an instance built with the parameterless constructor.
        /// </summary>
        private DimensionsLoc _dimensionsLoc = DimensionsLoc.Left;

        /// <summary>
        /// sharedSlicer and slicerMemberCounts are indexed by slicer ordinal, and the member counts
        /// array alone decides how many slicers exist.
        /// </summary>
        public SlicerChunk(bool horizontal, int spacer, DimensionsLoc dimensionsLoc, int wrapThreshold, HideSettings hideSettings, bool[] sharedSlicer, int[] slicerMemberCounts)
        {
            this.horizontal = horizontal;
            this.spacer = spacer;
            this.dimensionsLoc = dimensionsLoc;
            this.wrapThreshold = wrapThreshold;

            // These three must be assigned before the loop below, because isHidden reads all of
            // them.
            _hideSettings = hideSettings;
            _sharedSlicer = sharedSlicer;
            _slicerMemberCounts = slicerMemberCounts;
            _numVisibleSlicers = 0;
            _displayOrdinalBySlicerOrdinal = null;
            _slicerOrdinalByDisplayOrdinal = null;

            // With no member counts, both maps stay null and no slicer is visible, so every
            // ordinal lookup returns -1.
            if (
                _slicerMemberCounts != null
                && _slicerMemberCounts.Length > 0
            )
            {
                _displayOrdinalBySlicerOrdinal = new int[_slicerMemberCounts.Length];
                var slicerOrdinalByDisplayOrdinalList = new List<int>();

                int displayOrdinal = 0;
                // Example: counts [3,1,5] with AllSingleMemberSlicers hides slicer 1. That gives
                // display ordinals [0,-1,1], the reverse map [0,2] and 2 visible slicers.
                for (int slicerOrdinal = 0; slicerOrdinal < _slicerMemberCounts.Length; slicerOrdinal++)
                {
                    _displayOrdinalBySlicerOrdinal[slicerOrdinal] = -1;
                    if (!isHidden(slicerOrdinal))
                    {
                        _numVisibleSlicers++;
                        slicerOrdinalByDisplayOrdinalList.Add(slicerOrdinal);
                        _displayOrdinalBySlicerOrdinal[slicerOrdinal] = displayOrdinal;
                        displayOrdinal++;
                    }
                }
                _slicerOrdinalByDisplayOrdinal = slicerOrdinalByDisplayOrdinalList.ToArray();
            }
        }

        /// <summary>
        /// Leaves both lookup maps null and the visible count at 0, so getDisplayOrdinal and
        /// getSlicerOrdinal return -1 for every input.
        /// </summary>
        public SlicerChunk()
        {
        }

        /// <summary>
        /// Selects which slicers the constructor drops from the layout; isHidden holds the exact
        /// tests.
        /// </summary>
        public enum HideSettings
        {
            None,
            SharedSlicersOnly,
            AllSingleMemberSlicers
        }

        /// <summary>
        /// True only for the plain layout: vertical, dimension labels on the left, no spacer, no
        /// wrapping and nothing hidden. A negative spacer counts as 0 here because the property
        /// clamps it.
        /// </summary>
        public bool isOriginal()
        {
            if (horizontal)
                return false;
            if (dimensionsLoc != DimensionsLoc.Left)
                return false;
            if (spacer != 0)
                return false;
            if (wrapThreshold != 0)
                return false;
            if (_hideSettings != HideSettings.None)
                return false;
            return true;
        }

        /// <summary>
        /// Cells one slicer takes across: 2 when the dimension label sits beside the member (Left
        /// or Right), otherwise 1.
        /// </summary>
        private int getSlicerContentWidth()
        {
            if (
                dimensionsLoc == DimensionsLoc.Bottom
                || dimensionsLoc == DimensionsLoc.Top
                || dimensionsLoc == DimensionsLoc.Hidden
            )
                return 1;
            return 2;
        }

        /// <summary>
        /// Cells one slicer takes down: 2 when the dimension label is stacked above or below the
        /// member (Top or Bottom), otherwise 1.
        /// </summary>
        private int getSlicerContentHeight()
        {
            if (
                dimensionsLoc == DimensionsLoc.Bottom
                || dimensionsLoc == DimensionsLoc.Top
            )
                return 2;
            return 1;
        }

        /// <summary>
        /// The width of the chunk measured in cells, including dimension/description cells.
        /// </summary>
        /// <returns></returns>
        public int getWidth()
        {
            // A wrapped horizontal layout holds wrapThreshold slicers per line, with spacers
            // between them. A wrapped vertical layout adds a column per wrapThreshold slicers,
            // with no spacer between columns. Example: 7 visible, vertical, Left, threshold 3
            // gives ceil(7/3)=3 columns of width 2, so 6.
            if (wrapThreshold > 0 && getNumVisibleSlicers() > wrapThreshold)
            {
                int perpendicularSlicers;
                int spacerLength;
                if (horizontal)
                {
                    perpendicularSlicers = wrapThreshold;
                    spacerLength = spacer;
                }
                else
                {
                    perpendicularSlicers = (int)Math.Ceiling((double)getNumVisibleSlicers() / wrapThreshold);
                    spacerLength = 0;
                }
                // Subtracting one spacerLength drops the trailing spacer after the last slicer in
                // the line.
                return perpendicularSlicers * (getSlicerContentWidth() + spacerLength) - spacerLength;
            }
            else
            {
                if (horizontal)
                {
                    // Example: 3 visible slicers, Left, spacer 1 gives 3*(2+1)-1 = 8 columns.
                    return getNumVisibleSlicers() * (getSlicerContentWidth() + spacer) - spacer;
                }
                else
                {
                    return getSlicerContentWidth();
                }
            }
        }

        /// <summary>
        /// The height of the chunk measured in cells, including dimension/description cells.
        /// </summary>
        /// <returns></returns>
        public int getHeight()
        {
            // Mirrors getWidth with the axes swapped: spacers appear only along the direction
            // slicers run, never between wrapped lines. Example: 7 visible, horizontal, Top,
            // threshold 3 gives ceil(7/3)=3 lines of height 2, so 6 rows.
            if (wrapThreshold > 0 && getNumVisibleSlicers() > wrapThreshold)
            {
                int perpendicularSlicers;
                int spacerLength;
                if (horizontal)
                {
                    perpendicularSlicers = (int)Math.Ceiling((double)getNumVisibleSlicers() / wrapThreshold);
                    spacerLength = 0;
                }
                else
                {
                    perpendicularSlicers = wrapThreshold;
                    spacerLength = spacer;
                }
                return perpendicularSlicers * (getSlicerContentHeight() + spacerLength) - spacerLength;
            }
            else
            {
                if (horizontal)
                {
                    return getSlicerContentHeight();
                }
                else
                {
                    return getNumVisibleSlicers() * (getSlicerContentHeight() + spacer) - spacer;
                }
            }
        }

        /// <summary>
        /// Hidden or out-of-range slicers are skipped, so callers may pass every ordinal. Positions
        /// are 1-based and are converted to 0-based indexes into value. The dimension label is
        /// written only when both its row and column are positive, which never happens with
        /// DimensionsLoc.Hidden.
        /// </summary>
        public void populate(int slicerOrdinal, string dimLabel, string mbrLabel)
        {
            // validate the slicer ordinal
            if (getDisplayOrdinal(slicerOrdinal) < 0)
                return;

            // populate the member label
            int memberRow = getMemberRow(slicerOrdinal);
            int memberColumn = getMemberColumn(slicerOrdinal);
            value[
                memberRow - 1,
                memberColumn - 1
            ] = mbrLabel;


            // populate the dim label
            int dimRow = getDimensionRow(slicerOrdinal);
            int dimColumn = getDimensionColumn(slicerOrdinal);
            if (
                dimRow > 0
                && dimColumn > 0
            )
            {
                value[
                    dimRow - 1,
                    dimColumn - 1
                ] = dimLabel;
            }

        }

        /// <summary>
        /// Returns the 1-based row of the member label. In a wrapped layout the slicer's line is
        /// displayOrdinal / wrapThreshold when horizontal, and its place in the column is
        /// displayOrdinal % wrapThreshold when vertical. Top adds 1 because the dimension label
        /// takes the slicer's first row. The unwrapped horizontal path returns 1 or 2 without
        /// checking the ordinal; the other paths return -1 for hidden or out-of-range slicers.
        /// </summary>
        public int getMemberRow(int slicerOrdinal)
        {
            if (wrapThreshold > 0 && getNumVisibleSlicers() > wrapThreshold)
            {
                int displayOrdinal = getDisplayOrdinal(slicerOrdinal);
                if (displayOrdinal < 0)
                    return -1;
                int perpendicularSlices;
                int spacerLength;
                if (horizontal)
                {
                    perpendicularSlices = displayOrdinal / wrapThreshold;
                    spacerLength = 0;
                }
                else
                {
                    perpendicularSlices = displayOrdinal % wrapThreshold;
                    spacerLength = spacer;
                }
                int dimLocAdjustment = 0;
                if (dimensionsLoc == DimensionsLoc.Top)
                    dimLocAdjustment = 1;
                // Example: vertical, Top, spacer 1, threshold 3, display ordinal 4 lands at place
                // 4%3=1, so the row is 1*(2+1)+1+1 = 5.
                return perpendicularSlices * (getSlicerContentHeight() + spacerLength) + dimLocAdjustment + 1;
            }
            else
            {

                if (horizontal)
                {
                    // only 2 content cells high per horizontal
                    // if the dimension is on the top it's 2, otherwise 1
                    if (dimensionsLoc == DimensionsLoc.Top)
                        return 2;
                    else
                        return 1;
                }
                else
                {
                    int displayOrdinal = getDisplayOrdinal(slicerOrdinal);
                    if (displayOrdinal < 0)
                        return -1;
                    int slicerHeight = getSlicerContentHeight();
                    int dimLocAdjustment = 0;
                    if (dimensionsLoc == DimensionsLoc.Top)
                        dimLocAdjustment = 1;
                    // Example: display ordinal 2, Left (height 1), spacer 1 gives row 2*(1+1)+0+1
                    // = 5.
                    return displayOrdinal * (slicerHeight + spacer) + dimLocAdjustment + 1;
                }
            }
        }

        /// <summary>
        /// Column counterpart of getMemberRow. In a wrapped layout, horizontal uses displayOrdinal
        /// % wrapThreshold within a line, with spacers. Vertical uses displayOrdinal /
        /// wrapThreshold as the column band, with no spacer. Left adds 1 because the dimension
        /// label takes the slicer's first column.
        /// </summary>
        public int getMemberColumn(int slicerOrdinal)
        {
            if (wrapThreshold > 0 && getNumVisibleSlicers() > wrapThreshold)
            {
                int displayOrdinal = getDisplayOrdinal(slicerOrdinal);
                if (displayOrdinal < 0)
                    return -1;
                int perpendicularSlicers;
                int spacerLength;
                if (horizontal)
                {
                    perpendicularSlicers = displayOrdinal % wrapThreshold;
                    spacerLength = spacer;
                }
                else
                {
                    perpendicularSlicers = displayOrdinal / wrapThreshold;
                    spacerLength = 0;
                }
                int dimLocAdjustment = 0;
                if (dimensionsLoc == DimensionsLoc.Left)
                    dimLocAdjustment = 1;
                // Example: vertical, Top, threshold 3, display ordinal 4 falls in band 4/3=1, so
                // the column is 1*(1+0)+0+1 = 2.
                return perpendicularSlicers * (getSlicerContentWidth() + spacerLength) + dimLocAdjustment + 1;
            }
            else
            {
                if (horizontal)
                {
                    int displayOrdinal = getDisplayOrdinal(slicerOrdinal);
                    if (displayOrdinal < 0)
                        return -1;
                    int slicerWidth = getSlicerContentWidth();
                    int dimLocAdjustment = 0;
                    if (dimensionsLoc == DimensionsLoc.Left)
                        dimLocAdjustment = 1;
                    // Example: display ordinal 1, Left, spacer 1 gives column 1*(2+1)+1+1 = 5,
                    // with its dimension label at column 4.
                    return displayOrdinal * (slicerWidth + spacer) + dimLocAdjustment + 1;
                }
                else
                {
                    // only 2 content cells wide per vertical
                    // if dimension is not on left, member starts at 1
                    // else starts at 2
                    if (dimensionsLoc != DimensionsLoc.Left)
                        return 1;
                    else
                        return 2;
                }
            }
        }

        /// <summary>
        /// Uses the same strides as getMemberRow, but Bottom shifts the label down one row where
        /// Top shifted the member. Hidden returns -1 before any lookup, which is what makes
        /// populate skip the label.
        /// </summary>
        public int getDimensionRow(int slicerOrdinal)
        {
            if (dimensionsLoc == DimensionsLoc.Hidden)
                return -1;

            if (wrapThreshold > 0 && getNumVisibleSlicers() > wrapThreshold)
            {
                int displayOrdinal = getDisplayOrdinal(slicerOrdinal);
                if (displayOrdinal < 0)
                    return -1;
                int perpendicularSlices;
                int spacerLength;
                if (horizontal)
                {
                    perpendicularSlices = displayOrdinal / wrapThreshold;
                    spacerLength = 0;
                }
                else
                {
                    perpendicularSlices = displayOrdinal % wrapThreshold;
                    spacerLength = spacer;
                }
                int dimLocAdjustment = 0;
                if (dimensionsLoc == DimensionsLoc.Bottom)
                    dimLocAdjustment = 1;
                // Example: vertical, Bottom, spacer 0, threshold 2, display ordinal 3 sits at
                // place 3%2=1, so the row is 1*2+1+1 = 4, just below its member at row 3.
                return perpendicularSlices * (getSlicerContentHeight() + spacerLength) + dimLocAdjustment + 1;
            }
            else
            {

                if (horizontal)
                {
                    // only 2 content cells high per horizontal
                    // if the dimension is on the bottom, it's 2, otherwise 1
                    if (dimensionsLoc == DimensionsLoc.Bottom)
                        return 2;
                    else
                        return 1;
                }
                else
                {
                    // in a vertical slicer the dimension is offset by the height of a slicer
                    int displayOrdinal = getDisplayOrdinal(slicerOrdinal);
                    if (displayOrdinal < 0)
                        return -1;
                    int slicerHeight = getSlicerContentHeight();
                    int dimLocAdjustment = 0;
                    if (dimensionsLoc == DimensionsLoc.Bottom)
                        dimLocAdjustment = 1;
                    return displayOrdinal * (slicerHeight + spacer) + dimLocAdjustment + 1;
                }
            }
        }

        /// <summary>
        /// Column counterpart of getDimensionRow. The strides match getMemberColumn, and only Right
        /// shifts the label one column over. With Left the label takes the slicer's first column
        /// ahead of the member, and with Top or Bottom both labels share one column.
        /// </summary>
        public int getDimensionColumn(int slicerOrdinal)
        {
            if (dimensionsLoc == DimensionsLoc.Hidden)
                return -1;

            if (wrapThreshold > 0 && getNumVisibleSlicers() > wrapThreshold)
            {
                int displayOrdinal = getDisplayOrdinal(slicerOrdinal);
                if (displayOrdinal < 0)
                    return -1;
                int perpendicularSlicers;
                int spacerLength;
                if (horizontal)
                {
                    perpendicularSlicers = displayOrdinal % wrapThreshold;
                    spacerLength = spacer;
                }
                else
                {
                    perpendicularSlicers = displayOrdinal / wrapThreshold;
                    spacerLength = 0;
                }
                int dimLocAdjustment = 0;
                if (dimensionsLoc == DimensionsLoc.Right)
                    dimLocAdjustment = 1;
                return perpendicularSlicers * (getSlicerContentWidth() + spacerLength) + dimLocAdjustment + 1;
            }
            else
            {

                if (horizontal)
                {
                    int displayOrdinal = getDisplayOrdinal(slicerOrdinal);
                    if (displayOrdinal < 0)
                        return -1;
                    int slicerWidth = getSlicerContentWidth();
                    int dimLocAdjustment = 0;
                    if (dimensionsLoc == DimensionsLoc.Right)
                        dimLocAdjustment = 1;
                    return displayOrdinal * (slicerWidth + spacer) + dimLocAdjustment + 1;
                }
                else
                {
                    // in a vertical slicer the dimension is column 2 when on the right
                    // otherwise column 1
                    if (dimensionsLoc == DimensionsLoc.Right)
                        return 2;
                    else
                        return 1;
                }
            }
        }

        /// <summary>
        /// Returns -1 for a hidden slicer, for an ordinal outside the slicer range, or when no maps
        /// were built.
        /// </summary>
        private int getDisplayOrdinal(int slicerOrdinal)
        {
            if (
                _displayOrdinalBySlicerOrdinal == null
                || slicerOrdinal < 0
                || slicerOrdinal >= _displayOrdinalBySlicerOrdinal.Length
            )
                return -1;

            return _displayOrdinalBySlicerOrdinal[slicerOrdinal];
        }

        /// <summary>
        /// Inverse of getDisplayOrdinal. It returns -1 for a display position past the last visible
        /// slicer, so getOrdinal yields -1 for cells beyond the filled slicers.
        /// </summary>
        private int getSlicerOrdinal(int displayOrdinal)
        {
            if (
                _slicerOrdinalByDisplayOrdinal == null
                || displayOrdinal < 0
                || displayOrdinal >= _slicerOrdinalByDisplayOrdinal.Length
            )
                return -1;

            return _slicerOrdinalByDisplayOrdinal[displayOrdinal];
        }

        /// <summary>
        /// Takes a 1-based row and column within the chunk and divides them by the same strides the
        /// position methods use, which gives the display ordinal, then maps that back to a slicer
        /// ordinal. Spacer cells count toward the slicer before them, and a dimension label cell
        /// resolves to the same slicer as its member. Example: horizontal, Left, spacer 1, no wrap,
        /// column 5 gives (5-1)/(2+1) = display ordinal 1.
        /// </summary>
        public int getOrdinal(int row, int column)
        {
            // row and column are the coordinates within the chunk area

            // need to mirror the logic in populate()

            int slicerContentHeight = getSlicerContentHeight();
            int slicerContentWidth = getSlicerContentWidth();

            if (wrapThreshold > 0 && getNumVisibleSlicers() > wrapThreshold)
            {
                if (horizontal)
                {
                    // Wrapped horizontal lines have no spacer between them, so rows divide by the
                    // content height alone. The line number times wrapThreshold, plus the place
                    // within the line, gives the display ordinal.
                    int horizontalSlicer = (row - 1) / slicerContentHeight;
                    int verticalSlicer = (column - 1) / (slicerContentWidth + spacer);
                    return getSlicerOrdinal(horizontalSlicer * wrapThreshold + verticalSlicer);
                }
                else
                {
                    // In a wrapped vertical layout, the place within a column uses the spacer
                    // stride and each column band is one content width. The band times
                    // wrapThreshold, plus the place, gives the display ordinal.
                    int horizontalSlicer = (row - 1) / (slicerContentHeight + spacer);
                    int verticalSlicer = (column - 1) / slicerContentWidth;
                    return getSlicerOrdinal(verticalSlicer * wrapThreshold + horizontalSlicer);
                }
            }
            else
            {
                if (horizontal)
                {
                    // the column increments by the width + spacer, so use width & spacer to determine the slicer
                    return getSlicerOrdinal((column - 1) / (slicerContentWidth + spacer));
                }
                else
                {
                    // the rows increment by the height + spacer, so use the height & spacer to determine the slicer
                    return getSlicerOrdinal((row - 1) / (slicerContentHeight + spacer));
                }
            }
        }

        /// <summary>
        /// Read through the private properties above; _spacer may hold a negative value that the
        /// spacer property clamps to 0.
        /// </summary>
        private bool _horizontal;
        private int _spacer;
        private int _wrapThreshold;
        private HideSettings _hideSettings;
        private bool[] _sharedSlicer;
        private int[] _slicerMemberCounts;

        /// <summary>
        /// Set only by the constructor. They map slicer ordinal to display ordinal (-1 when hidden)
        /// and display ordinal back to slicer ordinal, and keep the visible count, which equals the
        /// reverse map's length.
        /// </summary>
        private int[] _displayOrdinalBySlicerOrdinal;
        private int[] _slicerOrdinalByDisplayOrdinal;
        private int _numVisibleSlicers;


        /// <summary>
        /// SharedSlicersOnly hides shared slicers whatever their member count.
        /// AllSingleMemberSlicers hides slicers with 0 or 1 members, including ordinals outside the
        /// counts array since those report 0 members, and it leaves shared slicers with more
        /// members visible.
        /// </summary>
        public bool isHidden(int slicerOrdinal)
        {
            if (_hideSettings == HideSettings.None)
                return false;
            if (_hideSettings == HideSettings.SharedSlicersOnly && isSharedSlicer(slicerOrdinal))
                return true;
            if (_hideSettings == HideSettings.AllSingleMemberSlicers && getSlicerNumMembers(slicerOrdinal) <= 1)
                return true;

            return false;
        }

        /// <summary>
        /// Fixed by the constructor; every wrap decision compares against this visible count, not
        /// the total slicer count.
        /// </summary>
        public int getNumVisibleSlicers()
        {
            return _numVisibleSlicers;
        }

        /// <summary>
        /// Counts hidden slicers too, and returns 0 when no member counts were given.
        /// </summary>
        public int getNumSlicers()
        {
            if (_slicerMemberCounts == null)
                return 0;
            return _slicerMemberCounts.Length;
        }

        /// <summary>
        /// Returns 0 when there are no counts or the ordinal is out of range, which makes such
        /// ordinals count as single-member in isHidden.
        /// </summary>
        public int getSlicerNumMembers(int slicerOrdinal)
        {
            if (_slicerMemberCounts == null)
                return 0;
            if (slicerOrdinal < 0 || slicerOrdinal >= _slicerMemberCounts.Length)
                return 0;
            return _slicerMemberCounts[slicerOrdinal];
        }

        /// <summary>
        /// Only shared slicers are read-only; ordinals outside the shared-flag array are not.
        /// </summary>
        public bool isReadOnly(int slicerOrdinal)
        {
            return isSharedSlicer(slicerOrdinal);
        }

        /// <summary>
        /// Returns false when there is no shared-flag array or the ordinal lies outside it. So when
        /// that array is shorter than the member counts, the slicers past its end count as not
        /// shared.
        /// </summary>
        private bool isSharedSlicer(int slicerOrdinal)
        {
            if (
                _sharedSlicer == null
                || _sharedSlicer.Length == 0
            )
                return false;

            if (
                slicerOrdinal < 0
                || slicerOrdinal >= _sharedSlicer.Length
            )
                return false;

            return _sharedSlicer[slicerOrdinal];
        }
    }
}
