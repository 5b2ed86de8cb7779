namespace BMS.MT
{
    /// <summary>
    /// A business object field: the value of one column, null when the column has none.
    /// </summary>
    public class Field<T>
    {
        /// <summary>
        /// The column's value.
        /// </summary>
        public T Value { get; set; }
    }
}
