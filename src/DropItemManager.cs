/*
 * Spreads a level's configured drops over the monsters it will spawn, so each monster instance
 * carries its own loot. BuildDropItem gives every spawned instance a DropItem whose Ratio is a
 * running total of drop weights, then hands each configured cell, with gold first split into
 * piles, to one instance picked at random in proportion to those weights. GetDropItem later pops
 * instances per monster key in creation order. DropData and the level's spawn list must be filled
 * before BuildDropItem, which clears DropData when done.
 */
namespace BeldeVia {
    using System.Collections.Generic;
    public sealed class DropItemManager : Singleton< DropItemManager > {
        public DropItemManager() {
        }

        public List< ItemMapCell > DropData {
            get { return mDropData; }
            set { mDropData = value; }
        }
        
        public void Init() {
        }
        
        public void Destroy() {
        }
        
        //怪物流水id
        public string GetMonsterUUID ( string id, int level ) {
            // For example, id "A12" at level 3 gives "A12_3"; building and lookup share this key,
            // so instances with equal id and level share one list.
            return string.Format( "{0}_{1}", id, level );
        }
        
        /// <summary>
        /// Each call consumes one instance, returning the oldest remaining cell list for the key,
        /// so the Nth call matches the Nth spawned instance. Returns null when nothing was built,
        /// the key is unknown or all instances are used.
        /// </summary>
        public List< ItemMapCell > GetDropItem ( string id, int level ) {
            //掉落无关
            if( null == mDropItemHash || 0 == mDropItemHash.Count ) {
                return null;
            }
            
            //怪物流水ID
            string pKey = GetMonsterUUID( id, level );
            
            List< DropItem > pList;
            if( !mDropItemHash.TryGetValue( pKey, out pList ) || 0 == pList.Count ) {
                return null;
            }
            List< ItemMapCell > pResult = pList[ 0 ].CellList;
            pList.RemoveAt( 0 );
            
            return pResult;
        }
        
        //构建掉落数据
        public void BuildDropItem () {
            if( 0 == mDropData.Count ) {
                mDropData = null;
                // With both stores null, GetDropItem returns null for every monster.
                mDropItemHash = null;
                Singleton< LogManager >.Instance.Log( string.Format( "没有配置掉落数据或者网络返回错误!!!" ), LogManager.ELogLevel.ELL_Core, LogManager.ELogType.ELT_Warning, "Default" );
                return;
            }
            
            //怪物列表
            List< SpawnMonsterInfo > pMonlist = Singleton< LevelManager >.Instance.SpawnMonsterList;
            
            mDropItemHash = new Dictionary< string, List< DropItem > >();
            
            //记录所有DropItem
            List< DropItem > pDropItemList = new List< DropItem >();
            
            //记录权重上限
            int mMaxWeight = 0;
            
            foreach( SpawnMonsterInfo pMonsterInfo in pMonlist ) {
                MonsterDataEntity pEntity = new MonsterDataEntity( pMonsterInfo.ID, ( uint )pMonsterInfo.Level );
                
                //记录每个怪物的掉落信息(按照怪物的流水ID来记录)
                List< DropItem > pList = new List< DropItem >();
                // Dictionary.Add throws if the spawn list holds the same id and level twice.
                mDropItemHash.Add( GetMonsterUUID( pMonsterInfo.ID, pMonsterInfo.Level ), pList );
                
                //构建怪物掉落道具
                for( int i = 0;i < pMonsterInfo.Num; ++i ) {
                    //更新权重
                    mMaxWeight += ( int )pEntity.DropsWeight;
                    
                    //按照怪物创建对应的DropItem
                    DropItem pNewDropItem = new DropItem( mMaxWeight );
                    pList.Add( pNewDropItem );
                    pDropItemList.Add( pNewDropItem );
                }
            }
            
            //随机掉落规则
            //钱和宝箱
            foreach( ItemMapCell pCell in mDropData ) {
                // Cell types not listed in a case match nothing and are not dropped.
                switch ( pCell.type ) {
                case DataType.Gold: {
                    //获取关卡配置的金币分堆数量
                    uint mGoldStack = DataContainer< string, BeldeVia.Deploy.LEVEL >.Instance[ BeldeVia.Data.Global.LevelName ].GoldStack;
                    //获取分堆之后每个堆的数量
                    uint mNumber = pCell.number / mGoldStack;
                    for( uint i = 0;i < mGoldStack; ++i ) {
                        //创建每个堆
                        ItemMapCell mNewCell = new ItemMapCell( pCell.type, pCell.frameIcon, pCell.icon, pCell.prefab, mNumber, null );
                        AddDropItem( mMaxWeight, mNewCell, pDropItemList );
                    }
                    break;
                }
                
                //道具掉落
                case DataType.Role:
                case DataType.WeaponPri:
                case DataType.WeaponSec:
                case DataType.StrategicProp:
                case DataType.Equipmnet:
                case DataType.Prop:
                case DataType.Material: {
                    AddDropItem( mMaxWeight, pCell, pDropItemList );
                    break;
                }
                }
            }
            
            pDropItemList = null;
            // DropData is single-use and must be set again before another build.
            mDropData = null;
        }
        
        private void AddDropItem ( int max, ItemMapCell cell, List< DropItem > list ) {
            // Unity's integer Range excludes max, so with Ratios 3 and 8 the value runs 0 to 7: 0
            // to 2 picks the first instance, 3 to 7 the second. If max is 0, no Ratio exceeds 0
            // and the cell is lost.
            int pPercent = UnityEngine.Random.Range( 0, max );
            foreach( DropItem pDropItem in list ) {
                if( pPercent < pDropItem.Ratio ) {
                    pDropItem.CellList.Add( cell );
                    break;
                }
            }
        }
        
        /// <summary>
        /// Ratio is the upper bound of this instance's weight slice; CellList gathers the cells it
        /// will drop.
        /// </summary>
        internal class DropItem {
            public DropItem ( int ratio ) {
                mRatio = ratio;
            }
            
            public int Ratio {
                get { return mRatio; }
            }
            
            public List< ItemMapCell > CellList {
                get { return mCellList; }
            }

            private int mRatio;
            private List< ItemMapCell > mCellList = new List< ItemMapCell >();
        }
        
        private List< ItemMapCell > mDropData = null;
        
        //记录每个怪掉落的道具
        private Dictionary< string, List< DropItem > > mDropItemHash = null;
    }	
}
