/*
 * Stacks a composite component grid, generated separator rows and linear rows into one grid of bar
 * elements for a GS1 composite symbol. BuildLayout runs the steps in a fixed order. It first sums
 * the first linear row's module widths. AdjustWidth then shifts one part right by a leading space
 * and pads both parts to a common element count. BuildSeparatorRows builds the separator rows from
 * those adjusted grids, and PadToSeparatorWidth widens both parts when the separator is longer.
 * The steps pass their results through instance fields, so each one needs the fields the one
 * before it set. The static PATTERN_TABLE, indexed by composite type and then by linear type,
 * decides which part is shifted and by how many modules.
 */
using System;
using Barcode2;
using Barcodes;

namespace Barcode
{
    /// <summary>
    /// Class that merges the linear rows, the separator rows and the composite
    /// component rows of a GS1 composite barcode into one module grid.
    /// </summary>
    internal class CompositeLayoutBuilder
    {
        /// <summary>
        /// Keeps the two type indexes used against PATTERN_TABLE and in the hard-coded type checks.
        /// The grids stay null and linearMinWidth stays zero until BuildLayout fills them, so none
        /// of the private helpers can work before BuildLayout has started.
        /// </summary>
        public CompositeLayoutBuilder(Int32 linearType, Int32 ccType)
        {
            this.linearType = linearType;
            this.ccType = ccType;
            this.linearModuleData = null;
            this.ccWideModuleData = null;
            this.ccModuleData = null;
            this.linearMinWidth = 0;
        }

        /// <summary>
        /// Draws the pattern for the whole stacked GS1 barcode.
        /// </summary>
        /// 
        /// <param name="ccModuleData">a list of a list of bar elements for painting the composite component in the linked area.</param>
        /// <param name="linearModuleData">a list of a list of bar elements for painting the linear part.</param>
        /// 
        /// <returns>the merged painting data</returns>
        internal BarElement[][] BuildLayout( BarElement[][] ccModuleData, BarElement[][] linearModuleData )
        {
            int linearLength;
            // linearMinWidth becomes the module width of the first linear row as passed in, before
            // any shift or padding; IsInEndSpace measures the separator's end zone from it. For
            // bars and spaces of widths 2, 3 and 5 it becomes 10.
            for( linearLength = 0 ; linearLength < linearModuleData[ 0 ].Length ; linearLength++ )
            {
                linearMinWidth += ( int )linearModuleData[ 0 ][ linearLength ].getModuleWidth();
            }
            // The order matters: AdjustWidth stores the shifted and padded grids in the fields,
            // BuildSeparatorRows reads those fields to size and colour the separator, and
            // PadToSeparatorWidth compares the linear rows against the separator just built.
            AdjustWidth( ccModuleData, linearModuleData );
            BuildSeparatorRows();
            PadToSeparatorWidth();
            // Rows stack top to bottom as composite rows, then separator rows, then linear rows.
            // Width is an element count, not a module count, taken from the first composite row;
            // every row of each part is read up to that count.
            int mergedLength = this.ccModuleData.Length + this.ccWideModuleData.Length + this.linearModuleData.Length;
            int width = this.ccModuleData[ 0 ].Length;
            BarElement[][] modules = new BarElement[mergedLength][];
            for( int i = 0 ; i < mergedLength ; i++ )
            {
                modules[ i ] = new BarElement[width];
                for( int j = 0 ; j < width ; j++ )
                {
                    // With 3 composite rows, 1 separator row and 2 linear rows, i = 0 to 2 copy
                    // composite rows, i = 3 maps to separator row 0, and i = 4 and 5 map to linear
                    // rows 0 and 1.
                    if( i < this.ccModuleData.Length )
                    {
                        modules[ i ][ j ] = this.ccModuleData[ i ][ j ];
                    }
                    else if( i < this.ccModuleData.Length + this.ccWideModuleData.Length )
                    {
                        int wideIndex = i - this.ccModuleData.Length;
                        modules[ i ][ j ] = this.ccWideModuleData[ wideIndex ][ j ];
                    }
                    else
                    {
                        int ccIndex = i - this.ccModuleData.Length - this.ccWideModuleData.Length;
                        modules[ i ][ j ] = this.linearModuleData[ ccIndex ][ j ];
                    }
                }
            }

            return modules;
        }
        /// <summary>
        /// True when the table entry's first byte is 1, meaning the linear rows get a leading space
        /// whose width is the entry's second byte. A ccType outside 0 to 2 or a linearType outside
        /// 0 to 11 throws IndexOutOfRangeException.
        /// </summary>
        private Boolean IsComplexExpandType()
        {
            return ( PATTERN_TABLE[ ccType ] )[ linearType ][ 0 ] == COMPLEX_INFORMATION_XPANDED_LEFT;
        }
        /// <summary>
        /// True when the first byte is 2, meaning the composite rows get the leading space instead.
        /// For ccType 0 and linearType 6 the entry {2, 1} puts a one-module space in front of every
        /// composite row.
        /// </summary>
        private Boolean IsComplexTypeLeft()
        {
            return ( PATTERN_TABLE[ ccType ] )[ linearType ][ 0 ] == COMPLEX_INFORMATION_LEFT;
        }
        /// <summary>
        /// Returns the shift applied to the linear rows, which the separator zones add to their
        /// positions. It is zero when the composite rows are the ones shifted, because the
        /// separator follows the linear pattern. Example: ccType 1 with linearType 4 gives 14.
        /// </summary>
        private Int32 GetCCWidePatternWidth()
        {
            if( this.IsComplexExpandType() )
            {
                return ( PATTERN_TABLE[ ccType ] )[ linearType ][ 1 ];
            }
            return 0;
        }
        private Boolean AdjustWidth( BarElement[][] ccModuleData, BarElement[][] linearModuleData )
        {
            // Linear type 11 with composite type 0 or 1 has a {0, 0} table entry, so its shift is
            // measured from the actual row widths instead of read from the table.
            Boolean isMeasured = ( this.linearType == 11 ) && ( ( this.ccType == 0 ) || ( this.ccType == 1 ) );
            int diffLength = 0;
            if( isMeasured )
            {
                int linearWidth = 0;
                int ccWidth = 0;
                for( int i = 0 ; i < ccModuleData[ 0 ].Length ; i++ )
                {
                    ccWidth += ( int )ccModuleData[ 0 ][ i ].getModuleWidth();
                }
                for( int i = 0 ; i < linearModuleData[ 0 ].Length ; i++ )
                {
                    linearWidth += ( int )linearModuleData[ 0 ][ i ].getModuleWidth();
                }

                // A positive result means the composite row is wider than the linear width less 25
                // modules. Example: a composite of 60 and a linear row of 70 give 60 - 45 = 15, so
                // the linear rows gain a 15-module space. A composite of 40 gives -5, so the
                // composite rows gain 5 modules. Exactly 0 shifts neither.
                diffLength = ccWidth - ( linearWidth - 25 );
            }
            // Each linear row is rebuilt one element longer. Element 0 is a space whose width is
            // the shift and whose height comes from the first element of the first row; the
            // existing elements move up one index.
            if( this.IsComplexExpandType() || ( isMeasured && diffLength > 0 ) )
            {
                BarElement[][] modules = new BarElement[linearModuleData.Length][];
                float height = linearModuleData[ 0 ][ 0 ].getModuleHeight();
                for( int i = 0 ; i < linearModuleData.Length ; i++ )
                {
                    modules[ i ] = new BarElement[linearModuleData[ i ].Length + 1];
                    for( int j = 0 ; j < linearModuleData[ i ].Length ; j++ )
                    {
                        modules[ i ][ j + 1 ] = linearModuleData[ i ][ j ];
                    }
                    modules[ i ][ 0 ] = new BarElement();
                    modules[ i ][ 0 ].setType( BarElement.TYPE_SPACE );
                    if( isMeasured )
                    {
                        modules[ i ][ 0 ].setModuleWidth( ( float )diffLength );
                    }
                    else
                    {
                        modules[ i ][ 0 ].setModuleWidth( ( PATTERN_TABLE[ ccType ] )[ linearType ][ 1 ] );
                    }
                    modules[ i ][ 0 ].setModuleHeight( height );
                    modules[ i ][ 0 ].setInterval( false );
                }
                this.linearModuleData = modules;
                this.ccModuleData = ccModuleData;
            }
            else if( this.IsComplexTypeLeft() || ( isMeasured && diffLength < 0 ) ) //For left to right type
            {
                // Mirror of the branch above for the composite rows; Math.Abs turns the negative
                // measured difference into a positive width.
                BarElement[][] modules = new BarElement[ccModuleData.Length][];
                float height = ccModuleData[ 0 ][ 0 ].getModuleHeight();
                for( int i = 0 ; i < ccModuleData.Length ; i++ )
                {
                    modules[ i ] = new BarElement[ccModuleData[ i ].Length + 1];
                    for( int j = 0 ; j < ccModuleData[ i ].Length ; j++ )
                    {
                        modules[ i ][ j + 1 ] = ccModuleData[ i ][ j ];
                    }
                    modules[ i ][ 0 ] = new BarElement();
                    modules[ i ][ 0 ].setType( BarElement.TYPE_SPACE );
                    if( isMeasured )
                    {
                        modules[ i ][ 0 ].setModuleWidth( Math.Abs( ( float )diffLength ) );
                    }
                    else
                    {
                        modules[ i ][ 0 ].setModuleWidth( ( PATTERN_TABLE[ ccType ] )[ linearType ][ 1 ] );
                    }
                    modules[ i ][ 0 ].setModuleHeight( height );
                    modules[ i ][ 0 ].setInterval( false );
                }
                this.ccModuleData = modules;
                this.linearModuleData = linearModuleData;
            }
            else
            {
                // No shift applies, so the caller's arrays are stored as they are.
                this.ccModuleData = ccModuleData;
                this.linearModuleData = linearModuleData;
            }

            // After shifting, the two grids can differ in element count, by one or by more if
            // their element lists already differed. The shorter one is padded at the right with
            // TYPE_FORCE_WIDTH elements so that both have the same count.
            int maxLength = Math.Max( this.linearModuleData[ 0 ].Length, this.ccModuleData[ 0 ].Length );
            if( maxLength > this.linearModuleData[ 0 ].Length )
            {
                BarElement[][] linearModuleData2 = new BarElement[this.linearModuleData.Length][];
                for( int i = 0 ; i < this.linearModuleData.Length ; i++ )
                {
                    linearModuleData2[ i ] = new BarElement[maxLength];
                    for( int j = 0 ; j < this.linearModuleData[ i ].Length ; j++ )
                    {
                        linearModuleData2[ i ][ j ] = this.linearModuleData[ i ][ j ];
                    }

                    for( int j = this.linearModuleData[ i ].Length ; j < maxLength ; j++ )
                    {
                        linearModuleData2[ i ][ j ] = new BarElement();
                        linearModuleData2[ i ][ j ].setType( TYPE_FORCE_WIDTH );
                    }
                }
                this.linearModuleData = linearModuleData2;
            }
            if( maxLength > this.ccModuleData[ 0 ].Length )
            {
                BarElement[][] ccModuleData2 = new BarElement[this.ccModuleData.Length][];
                for( int i = 0 ; i < this.ccModuleData.Length ; i++ )
                {
                    ccModuleData2[ i ] = new BarElement[maxLength];
                    for( int j = 0 ; j < this.ccModuleData[ i ].Length ; j++ )
                    {
                        ccModuleData2[ i ][ j ] = this.ccModuleData[ i ][ j ];
                    }

                    for( int j = this.ccModuleData[ i ].Length ; j < maxLength ; j++ )
                    {
                        ccModuleData2[ i ][ j ] = new BarElement();
                        ccModuleData2[ i ][ j ].setType( TYPE_FORCE_WIDTH );
                    }
                }
                this.ccModuleData = ccModuleData2;
            }
            // The result is always true, and BuildLayout does not read it.
            return true;
        }
        /// <summary>
        /// Runs after BuildSeparatorRows. When the first separator row has more elements than the
        /// linear rows, both the linear and the composite rows are padded to that count with
        /// TYPE_FORCE_WIDTH elements. Testing only the linear row relies on AdjustWidth having made
        /// both grids the same length.
        /// </summary>
        private void PadToSeparatorWidth()
        {
            if( this.ccWideModuleData[ 0 ].Length > this.linearModuleData[ 0 ].Length )
            {
                BarElement[][] paddedRows = new BarElement[this.linearModuleData.Length][];
                for( int i = 0 ; i < this.linearModuleData.Length ; i++ )
                {
                    paddedRows[ i ] = new BarElement[this.ccWideModuleData[ 0 ].Length];
                    for( int j = 0 ; j < this.linearModuleData[ i ].Length ; j++ )
                    {
                        paddedRows[ i ][ j ] = this.linearModuleData[ i ][ j ];
                    }
                    for( int j = this.linearModuleData[ i ].Length ; j < paddedRows[ i ].Length ; j++ )
                    {
                        paddedRows[ i ][ j ] = new BarElement();
                        paddedRows[ i ][ j ].setType( TYPE_FORCE_WIDTH );
                    }
                }
                this.linearModuleData = paddedRows;
                paddedRows = new BarElement[this.ccModuleData.Length][];
                for( int i = 0 ; i < this.ccModuleData.Length ; i++ )
                {
                    paddedRows[ i ] = new BarElement[this.ccWideModuleData[ 0 ].Length];
                    for( int j = 0 ; j < this.ccModuleData[ i ].Length ; j++ )
                    {
                        paddedRows[ i ][ j ] = this.ccModuleData[ i ][ j ];
                    }
                    for( int j = this.ccModuleData[ i ].Length ; j < paddedRows[ i ].Length ; j++ )
                    {
                        paddedRows[ i ][ j ] = new BarElement();
                        paddedRows[ i ][ j ].setType( TYPE_FORCE_WIDTH );
                    }
                }
                this.ccModuleData = paddedRows;
            }
        }
        /// <summary>
        /// Chooses the separator by linear type. Types 1 to 4 get three patterned rows, types 5 to
        /// 11 get one row traced from the first linear row, and any other type gets one row of
        /// plain spaces.
        /// </summary>
        private Boolean BuildSeparatorRows()
        {
            if( ( this.linearType == 1 ) || ( this.linearType == 2 ) || ( this.linearType == 3 ) || ( this.linearType == 4 ) )
            {
                int[][] line = null;
                if( ( this.linearType == 1 ) || ( this.linearType == 3 ) )
                {
                    // Each inner array gives the module widths of the first four elements of one
                    // row, read as space, bar, space, bar.
                    line = new int[][]
                        {
                            new int[] { 3, 1, 93, 1 },
                            new int[] { 2, 1, 95, 1 },
                            new int[] { 3, 1, 93, 1 }
                        };
                }
                else if( this.linearType == 2 )
                {
                    line = new int[][]
                        {
                            new int[] { 3, 1, 49, 1 },
                            new int[] { 2, 1, 51, 1 },
                            new int[] { 3, 1, 49, 1 }
                        };
                }
                else if( this.linearType == 4 )
                {
                    line = new int[][]
                        {
                            new int[] { 4, 1, 65, 1 },
                            new int[] { 3, 1, 67, 1 },
                            new int[] { 4, 1, 65, 1 }
                        };
                }
                // Each row has as many elements as the adjusted composite rows. After the four
                // patterned elements the rest are one-module spaces.
                this.ccWideModuleData = new BarElement[3][];
                for( int i = 0 ; i < 3 ; i++ )
                {
                    this.ccWideModuleData[ i ] = new BarElement[ccModuleData[ 0 ].Length];
                    for( int j = 0 ; j < 4 ; j++ )
                    {
                        this.ccWideModuleData[ i ][ j ] = new BarElement();
                        this.ccWideModuleData[ i ][ j ].setType( ( j % 2 == 0 ) ? BarElement.TYPE_SPACE : BarElement.TYPE_BAR );
                        this.ccWideModuleData[ i ][ j ].setModuleHeight( 1 );
                        this.ccWideModuleData[ i ][ j ].setModuleWidth( line[ i ][ j ] );
                        this.ccWideModuleData[ i ][ j ].setInterval( false );
                    }

                    for( int j = 4 ; j < this.ccWideModuleData[ i ].Length ; j++ )
                    {
                        this.ccWideModuleData[ i ][ j ] = new BarElement();
                        this.ccWideModuleData[ i ][ j ].setType( BarElement.TYPE_SPACE );
                        this.ccWideModuleData[ i ][ j ].setModuleHeight( 1 );
                        this.ccWideModuleData[ i ][ j ].setModuleWidth( 1 );
                    }
                }
            }
            else if( ( this.linearType >= 5 ) && ( this.linearType <= 11 ) )
            {
                // One element per module of the first adjusted linear row, including any leading
                // shift space, so the separator can follow that row module by module.
                int wideModuleWidth = CalcLinearWidth();
                this.ccWideModuleData = new BarElement[1][];
                this.ccWideModuleData[ 0 ] = new BarElement[wideModuleWidth];
                for( int i = 0 ; i < this.ccWideModuleData[ 0 ].Length ; i++ )
                {
                    this.ccWideModuleData[ 0 ][ i ] = new BarElement();
                    this.ccWideModuleData[ 0 ][ i ].setType( GetSeparatorBarType( i ) );
                    this.ccWideModuleData[ 0 ][ i ].setModuleHeight( 1 );
                    this.ccWideModuleData[ 0 ][ i ].setModuleWidth( 1 );
                }
            }
            else
            {
                // Other linear types get a blank separator row with one element per adjusted
                // composite element.
                this.ccWideModuleData = new BarElement[1][];
                this.ccWideModuleData[ 0 ] = new BarElement[ccModuleData[ 0 ].Length];
                for( int i = 0 ; i < this.ccWideModuleData[ 0 ].Length ; i++ )
                {
                    this.ccWideModuleData[ 0 ][ i ] = new BarElement();
                    this.ccWideModuleData[ 0 ][ i ].setType( BarElement.TYPE_SPACE );
                    this.ccWideModuleData[ 0 ][ i ].setModuleHeight( 1 );
                    this.ccWideModuleData[ 0 ][ i ].setModuleWidth( 1 );
                }
            }
            return true;
        }
        /// <summary>
        /// Sums the module widths of the first adjusted linear row. Each width is cast to Int32 on
        /// its own, so the fractional part of each element is dropped.
        /// </summary>
        private Int32 CalcLinearWidth()
        {
            Int32 length = 0;
            for( int i = 0 ; i < this.linearModuleData[ 0 ].Length ; i++ )
            {
                length += ( Int32 )this.linearModuleData[ 0 ][ i ].getModuleWidth();
            }
            return length;
        }
        /// <summary>
        /// Maps a module position in the separator row to bar or space. The start and end zones
        /// give space. Elsewhere the method finds the linear element covering that position and
        /// returns its opposite colour, except inside the flip zones, where FlipReadPart decides.
        /// </summary>
        private Int32 GetSeparatorBarType( Int32 index )
        {
            if( IsInStartSpace( index ) )
                return BarElement.TYPE_SPACE;
            if( IsInEndSpace( index ) )
                return BarElement.TYPE_SPACE;
            int calcIndex = index;
            int width = 0;
            int last = 0;
            int totalWidth = 0;

            // calcIndex drops by each element's width until it falls inside one element.
            // totalWidth then ends at the module just after that element, and last at the first
            // module of its colour run.
            for( int i = 0 ; i < linearModuleData[ 0 ].Length ; i++ )
            {
                width = ( Int32 )linearModuleData[ 0 ][ i ].getModuleWidth();
                totalWidth += width;
                if( calcIndex < width )
                {
                    if( IsFlipReadPart( index ) )
                    {
                        // If a space run covers modules 20 to 24, last is 20 and totalWidth is 25,
                        // so modules 20, 22 and 24 become bars and modules 21 and 23 become
                        // spaces.
                        return FlipReadPart( index, linearModuleData[ 0 ][ i ], last, totalWidth );
                    }
                    int type = linearModuleData[ 0 ][ i ].getType();
                    // Outside the flip zones the separator is the inverse of the linear row: a
                    // space there becomes a bar here, and any other type becomes a space.
                    if( type == BarElement.TYPE_SPACE )
                    {
                        return BarElement.TYPE_BAR;
                    }
                    return BarElement.TYPE_SPACE;
                }
                calcIndex -= width;
                // a run of modules of one colour reads as one element
                if( ( i + 1 ) < linearModuleData[ 0 ].Length && linearModuleData[ 0 ][ i + 1 ].getType() != linearModuleData[ 0 ][ i ].getType() )
                {
                    last = totalWidth;
                }
            }
            // A position past the end of the linear row is a space.
            return BarElement.TYPE_SPACE;
        }
        /// <summary>
        /// The zone is 4 modules, or 0 for linear type 11, plus any linear shift. Example: linear
        /// type 5 with ccType 0 has a shift of 4, so positions 0 to 7 are spaces.
        /// </summary>
        private Boolean IsInStartSpace( Int32 index )
        {
            Int32 offset = ( linearType == 11 ) ? 0 : 4;
            if( GetCCWidePatternWidth() > 0 )
            {
                return index < GetCCWidePatternWidth() + offset;
            }
            return index < offset;
        }
        /// <summary>
        /// Mirrors IsInStartSpace from the right end. linearMinWidth was taken before AdjustWidth,
        /// so padding added to the rows does not move this zone. Example: linearMinWidth 100, shift
        /// 4 and offset 4 make position 100 and above spaces.
        /// </summary>
        private Boolean IsInEndSpace( Int32 index )
        {
            Int32 offset = ( linearType == 11 ) ? 0 : 4;
            if( GetCCWidePatternWidth() > 0 )
            {
                return index >= ( linearMinWidth + GetCCWidePatternWidth() - offset );
            }
            return index >= ( linearMinWidth - offset );
        }
        /// <summary>
        /// Positions are first moved back by the linear shift, so the module ranges below are
        /// relative to the unshifted linear row. Types 5, 6 and 7 use fixed ranges. Types 9 and 10
        /// repeat two ranges six times at an 83-module step, so for i = 1 the first range is 102 to
        /// 114. Other types have no flip zone.
        /// </summary>
        private Boolean IsFlipReadPart( Int32 index )
        {
            Int32 appliedIndex = GetCCWidePatternWidth();
            if( appliedIndex < 0 )
            {
                appliedIndex = 0;
            }
            Int32 calcIndex = index - appliedIndex;
            if( linearType == 5 )
            {
                if( ( ( calcIndex >= 18 ) && ( calcIndex <= 30 ) )
                 || ( ( calcIndex >= 65 ) && ( calcIndex <= 77 ) ) )
                {
                    return true;
                }
            }
            else if( linearType == 6 )
            {
                if( ( calcIndex >= 18 ) && ( calcIndex <= 30 ) )
                {
                    return true;
                }
            }
            else if( linearType == 7 )
            {
                if( ( calcIndex >= 18 ) && ( calcIndex <= 30 ) )
                {
                    return true;
                }
            }
            else if( linearType == 9 )
            {
                for( int i = 0 ; i < 6 ; i++ )
                {
                    if( ( calcIndex >= ( 19 + ( i * 83 ) ) ) && ( calcIndex <= ( 31 + ( i * 83 ) ) ) )
                    {
                        return true;
                    }
                    if( ( calcIndex >= ( 55 + ( i * 83 ) ) ) && ( calcIndex <= ( 67 + ( i * 83 ) ) ) )
                    {
                        return true;
                    }
                }
            }
            else if( linearType == 10 )
            {
                for( int i = 0 ; i < 6 ; i++ )
                {
                    if( ( calcIndex >= ( 19 + ( i * 83 ) ) ) && ( calcIndex <= ( 31 + ( i * 83 ) ) ) )
                    {
                        return true;
                    }
                    if( ( calcIndex >= ( 55 + ( i * 83 ) ) ) && ( calcIndex <= ( 67 + ( i * 83 ) ) ) )
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Inside a flip zone a bar element still gives space. A space element gives a bar at every
        /// even offset from start within [start, end) and a space at every odd offset, producing an
        /// alternating pattern instead of a solid bar.
        /// </summary>
        private Int32 FlipReadPart( Int32 index, BarElement moduleData, Int32 start, Int32 end )
        {
            if( moduleData.getType() == BarElement.TYPE_BAR )
            {
                return BarElement.TYPE_SPACE;
            }
            if( index < start )
            {
                return BarElement.TYPE_SPACE;
            }
            if( index >= end )
            {
                return BarElement.TYPE_SPACE;
            }
            if( ( index - start ) % 2 != 0 )
            {
                return BarElement.TYPE_SPACE;
            }
            return BarElement.TYPE_BAR;
        }
        /// <summary>
        /// Each PATTERN_TABLE entry is {flag, width}. Flag 1 shifts the linear rows by width
        /// modules, flag 2 shifts the composite rows by width modules, and 0 shifts neither. The
        /// outer index is ccType 0 to 2 and the inner index is linearType 0 to 11.
        /// </summary>
        static CompositeLayoutBuilder()
        {
            COMPLEX_INFORMATION_XPANDED_LEFT = 1;
            COMPLEX_INFORMATION_LEFT = 2;
            PATTERN_TABLE = new Byte[][][]
            {
                new Byte[][]
                {
                    new Byte[] { 0, 0 },
                    new Byte[] { 1, 3 },
                    new Byte[] { 1, 3 },
                    new Byte[] { 1, 3 },
                    new Byte[] { 1, 4 },
                    new Byte[] { 1, 4 },
                    new Byte[] { 2, 1 },
                    new Byte[] { 2, 1 },
                    new Byte[] { 2, 1 },
                    new Byte[] { 0, 0 },
                    new Byte[] { 0, 0 },
                    new Byte[] { 0, 0 }
                },
                new Byte[][]
                {
                    new Byte[] { 0, 0 },
                    new Byte[] { 1, 3 },
                    new Byte[] { 1, 3 },
                    new Byte[] { 1, 3 },
                    new Byte[] { 1, 14 },
                    new Byte[] { 1, 4 },
                    new Byte[] { 2, 1 },
                    new Byte[] { 2, 1 },
                    new Byte[] { 1, 9 },
                    new Byte[] { 0, 0 },
                    new Byte[] { 0, 0 },
                    new Byte[] { 0, 0 }
                },
                new Byte[][]
                {
                    new Byte[] { 0, 0 },
                    new Byte[] { 0, 0 },
                    new Byte[] { 0, 0 },
                    new Byte[] { 0, 0 },
                    new Byte[] { 0, 0 },
                    new Byte[] { 0, 0 },
                    new Byte[] { 0, 0 },
                    new Byte[] { 0, 0 },
                    new Byte[] { 0, 0 },
                    new Byte[] { 0, 0 },
                    new Byte[] { 0, 0 },
                    new Byte[] { 1, 7 }
                }
            };
        }

        /// <summary>
        /// Both types serve as indexes into PATTERN_TABLE and in the hard-coded checks of the
        /// separator and flip-zone methods.
        /// </summary>
        Int32 linearType;
        Int32 ccType;
        /// <summary>
        /// Once BuildLayout has run, these hold the adjusted linear rows, the separator rows and
        /// the adjusted composite rows; before that they are null.
        /// </summary>
        BarElement[][] linearModuleData;
        BarElement[][] ccWideModuleData;
        BarElement[][] ccModuleData;
        /// <summary>
        /// Module width of the first linear row as passed to BuildLayout, before shifting or
        /// padding.
        /// </summary>
        Int32 linearMinWidth;
        static Int32 COMPLEX_INFORMATION_XPANDED_LEFT;
        static Int32 COMPLEX_INFORMATION_LEFT;
        static Byte[][][] PATTERN_TABLE;

        /// <summary>
        /// Element type given to the filler elements that make every row the same element count.
        /// </summary>
        const Int32 TYPE_FORCE_WIDTH = -1;
    }
}
