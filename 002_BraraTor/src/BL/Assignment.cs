/*
 * Holds the event arguments, target entity, record data and parent assignment link for one
 * assignment, and provides a constructor that copies all four fields from another instance.
 */
using System.Collections.Generic;
using Xamarin.Forms;

using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;

namespace BraraTor.BL
{
    public class Assignment
    {

        public AssignmentEventArgs args;
        public AppEntityDO targetEntity;
        public AppEntityDataDO data;
        /// <summary>
        /// Pairs a parent AssignmentDO with its EntityRelationDO; it keeps its default value when
        /// only event arguments are given.
        /// </summary>
        public KeyValuePair<AssignmentDO, EntityRelationDO> parent;

        public Assignment(AssignmentEventArgs args)
        {
            this.args = args;
        }

        /// <summary>
        /// Assigns each of the four fields from origin.
        /// </summary>
        public Assignment(Assignment origin)
        {
            this.args = origin.args;
            this.targetEntity = origin.targetEntity;
            this.data = origin.data;
            this.parent = origin.parent;
        }
    }
}
