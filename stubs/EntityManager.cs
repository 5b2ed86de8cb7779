// Stand-in for the ePractice middle-tier framework (outside code): the entity manager and entity
// collection types that the project's middle tier implements and its callers use.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ePractice.MiddleTier
{
    /// <summary>
    /// Reads and creates the entities of one kind.
    /// </summary>
    public interface IEntityManager
    {
        /// <summary>
        /// The query parameters, with no values set.
        /// </summary>
        object Parameters { get; }

        /// <summary>
        /// Reads the entity that the parameters select.
        /// </summary>
        object GetEntity(object parameters);

        /// <summary>
        /// Creates a new, empty entity.
        /// </summary>
        object CreateNew();
    }

    /// <summary>
    /// The rows of an entity.
    /// </summary>
    public interface IEntityCollection<T> : IEnumerable<T>
    {
        /// <summary>
        /// The number of rows.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// The row at an index.
        /// </summary>
        T this[int index] { get; }

        /// <summary>
        /// Removes a row, to be deleted when the entity is saved.
        /// </summary>
        bool Remove(T item);

        /// <summary>
        /// Adds a new row.
        /// </summary>
        T AddNew();
    }

    /// <summary>
    /// A collection of rows that keeps the rows removed from it.
    /// </summary>
    public class EntityCollection<T> : Collection<T>, IEntityCollection<T> where T : new()
    {
        /// <summary>
        /// The rows removed since the collection was filled or saved.
        /// </summary>
        public List<T> Removed { get; } = new List<T>();

        /// <summary>
        /// Adds a new row.
        /// </summary>
        public T AddNew()
        {
            T item = new T();
            Add(item);
            return item;
        }

        /// <summary>
        /// Removes the row at an index and keeps it among the removed rows.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            Removed.Add(this[index]);
            base.RemoveItem(index);
        }
    }
}
