/*
 * Answers whether a target can be crafted from a player's collection, using a craft tree
 * deserialized from a file. LoadCraftTree must run before CheckCraftTree, which reads m_craftTree
 * directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Ord.Common.CraftTree;

namespace Ord.Common.Rule
{
    public class rdCraft
    {
        public CCraftTree m_craftTree;

        /// <summary>
        /// Returns true when the target node exists and any adjacent ID is either negative, which
        /// counts as met at once, or held in collection with a count above 0. For example, adjacent
        /// [12, 15] with collection {15: 2} returns true. An unknown target or a node with no
        /// adjacent IDs gives false.
        /// </summary>
        public bool CheckCraftTree(int craft_target, ref Dictionary<int, int> collection)
        {

            CCraftTreeUnitNode node;

            if( m_craftTree.m_dicUnitNode.TryGetValue( craft_target, out node ) )
            {
                foreach( int ID in node.m_AdjacentUnitID)
                {
                    if (ID < 0)
                    {
                        return true;
                    }

                    int refValue;

                    if( collection.TryGetValue(ID, out refValue) && refValue > 0 )
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Replaces the tree; a file holding another of the tree's types leaves m_craftTree null,
        /// and one holding any other type throws.
        /// </summary>
        public void LoadCraftTree(string path)
        {
            BinaryFormatter f = new BinaryFormatter();
            f.Binder = new CSerializeBinder(typeof(CCraftTree), typeof(CCraftTreeUnitNode), typeof(CCraftTreeOBJNode));
            using (FileStream fs = File.OpenRead(path))
            {
                m_craftTree = f.Deserialize(fs) as CCraftTree;
            }
        }

    }
}
