using System;
using System.Collections.Generic;
using ePractice.MiddleTier;

namespace BMS.MT
{
    /// <summary>
    /// Hands out the middle tier's entity managers by name.
    /// </summary>
    public class MTServices
    {
        static readonly Dictionary<string, Func<IEntityManager>> managers = new Dictionary<string, Func<IEntityManager>>
        {
            { Properties.Resources.MT_MasterConfig, () => new MasterConfigManager() }
        };

        /// <summary>
        /// The middle tier's services.
        /// </summary>
        public static MTServices Instance { get; } = new MTServices();

        /// <summary>
        /// A new manager of the entities that the name stands for.
        /// </summary>
        public IEntityManager this[string name]
        {
            get { return managers[name](); }
        }
    }
}
