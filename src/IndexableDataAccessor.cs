namespace BeldeVia
{
    // Growth rows of one item: level `initial` is row `growthIndex`, each next level the next uint ID.
    public class IndexableDataAccessor<T>
    {
        private uint mInitial;
        private uint mGrowthIndex;

        public IndexableDataAccessor(uint initial, uint growthIndex, uint max)
        {
            mInitial = initial;
            mGrowthIndex = growthIndex;
        }

        public T this[uint level]
        {
            get { return DataContainer<uint, T>.Instance[mGrowthIndex + (level - mInitial)]; }
        }
    }
}
