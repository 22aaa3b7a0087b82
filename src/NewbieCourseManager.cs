/*
 * Tracks tutorial course progress as one number kept in GameDataManager, and exposes a fixed set
 * of per-course availability flags, each answered by CanExecute for its own course id.
 */
namespace BeldeVia
{
    public class NewbieCourseManager : Singleton<NewbieCourseManager>
    {
        /// <summary>
        /// The stored flag only rises: with it at 401, id 201 leaves it at 401, while id 601 sets
        /// it to 601. Courses can therefore be run out of order without undoing later progress.
        /// </summary>
        public void ExecuteCourseByID(int id)
        {
            GameDataManager gdm = Singleton<GameDataManager>.Instance;
            if (id > gdm.NewbieCourseFlagData)
            {
                gdm.NewbieCourseFlagData = id;
            }
        }

        // the guide overlays (pointer windows and their step data) are not in the source: no course waits to be shown
        private bool CanExecute(int id)
        {
            return false;
        }

        /// <summary>
        /// Each property passes its own id to CanExecute, and as that returns false for every id,
        /// all eighteen of these properties report false.
        /// </summary>
        public bool NewbieCourseIsCanExecute_101 { get { return CanExecute(101); } }
        public bool NewbieCourseIsCanExecute_201 { get { return CanExecute(201); } }
        public bool NewbieCourseIsCanExecute_401 { get { return CanExecute(401); } }
        public bool NewbieCourseIsCanExecute_601 { get { return CanExecute(601); } }
        public bool NewbieCourseIsCanExecute_801 { get { return CanExecute(801); } }
        public bool NewbieCourseIsCanExecute_901 { get { return CanExecute(901); } }
        public bool NewbieCourseIsCanExecute_1201 { get { return CanExecute(1201); } }
        public bool NewbieCourseIsCanExecute_1401 { get { return CanExecute(1401); } }
        public bool NewbieCourseIsCanExecute_1501 { get { return CanExecute(1501); } }
        public bool NewbieCourseIsCanExecute_1601 { get { return CanExecute(1601); } }
        public bool NewbieCourseIsCanExecute_1701 { get { return CanExecute(1701); } }
        public bool NewbieCourseIsCanExecute_1801 { get { return CanExecute(1801); } }
        public bool NewbieCourseIsCanExecute_1901 { get { return CanExecute(1901); } }
        public bool NewbieCourseIsCanExecute_2101 { get { return CanExecute(2101); } }
        public bool NewbieCourseIsCanExecute_2121 { get { return CanExecute(2121); } }
        public bool NewbieCourseIsCanExecute_2123 { get { return CanExecute(2123); } }
        public bool NewbieCourseIsCanExecute_2201 { get { return CanExecute(2201); } }
        public bool NewbieCourseIsCanExecute_2301 { get { return CanExecute(2301); } }
    }
}
