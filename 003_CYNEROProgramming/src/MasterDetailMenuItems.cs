/*
 * Plain data item pairing an id and title with a Type, with no logic.
 */
using System;

namespace CYNERO.Programming
{
    public class MasterDetailMenuItems
    {


        public MasterDetailMenuItems()
        {
        }

        public int Id { get;  set; }
        public string Title { get;  set; }
        public Type TargetType { get;  set; }
    }
}
