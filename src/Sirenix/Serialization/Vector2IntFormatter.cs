/*
 * An Odin formatter that stores a Vector2Int as its x and then its y component, each written with
 * Odin's int serializer.
 */
namespace Sirenix.Serialization
{
    using UnityEngine;

    public class Vector2IntFormatter : MinimalBaseFormatter<Vector2Int>
    {
        /// <summary>
        /// Fetched once and shared by every Read and Write.
        /// </summary>
        private static readonly Serializer<int> Serializer = Sirenix.Serialization.Serializer.Get<int>();

        /// <summary>
        /// Reads in the same x, y order that Write uses; changing one order without the other swaps
        /// the components of stored data.
        /// </summary>
        protected override void Read(ref Vector2Int value, IDataReader reader)
        {
            value.x = Serializer.ReadValue(reader);
            value.y = Serializer.ReadValue(reader);
        }

        protected override void Write(ref Vector2Int value, IDataWriter writer)
        {
            Serializer.WriteValue(value.x, writer);
            Serializer.WriteValue(value.y, writer);
        }
    }
}
