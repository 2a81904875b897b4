/*
 * Rebuilds a saved screen as an object tree by reading control rows from SQLite tables.
 * LoadChildControlsData and LoadControlAndData call each other: for one parent, each control
 * type's table is queried for rows with the parent's PageID and with the parent's ID as ParentID.
 * Each row gets its actions, triggers, bindings, validations, permissions and mappings from
 * LoadControlData, and container rows are loaded in turn. The collected children are then attached
 * to the parent according to its type. Two further methods delete notification rows on a
 * background task.
 */
using BraraTor.Data.DO;
using SQLite.Net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace BraraTor.Data
{
    public partial class AppDatabase : LocalDatabase
    {
        /// <summary>
        /// Gathers the direct children of parent from the control tables listed below into
        /// pageControls, then hands them to the parent in the shape its type expects. The tables
        /// are queried in a fixed order, so pageControls is grouped by type in that order, and each
        /// FirstOrDefault pick below takes the first match in that grouping, not the lowest
        /// ControlOrder. A parent of a type not tested below still has its children loaded, but
        /// they are never attached.
        /// </summary>
        void LoadChildControlsData<T>(T parent) where T : ControlDO, new()
        {
            var pageControls = new List<ControlDO>();

            // Each call appends rows of one type, so a control type left out of this list is never
            // loaded under any parent.
            LoadControlAndData<PageLayoutDO, T>(parent, pageControls);
            LoadControlAndData<ButtonControlDO, T>(parent, pageControls);
            LoadControlAndData<DatePickerControlDO, T>(parent, pageControls);
            LoadControlAndData<ImageControlDO, T>(parent, pageControls);
            LoadControlAndData<LabelControlDO, T>(parent, pageControls);
            LoadControlAndData<ListViewControlDO, T>(parent, pageControls);
            LoadControlAndData<PickerControlDO, T>(parent, pageControls);
            LoadControlAndData<SliderControlDO, T>(parent, pageControls);
            LoadControlAndData<StepperControlDO, T>(parent, pageControls);
            LoadControlAndData<SignatureControlDO, T>(parent, pageControls);
            LoadControlAndData<SwitchControlDO, T>(parent, pageControls);
            LoadControlAndData<TimePickerControlDO, T>(parent, pageControls);
            LoadControlAndData<TextBoxControlDO, T>(parent, pageControls);
            LoadControlAndData<WebViewControlDO, T>(parent, pageControls);
            LoadControlAndData<SeparatorControlDO, T>(parent, pageControls);
            LoadControlAndData<PieChartControlDO, T>(parent, pageControls);
            LoadControlAndData<DonutChartControlDO, T>(parent, pageControls);
            LoadControlAndData<CartesianChartControlDO, T>(parent, pageControls);
            LoadControlAndData<ImagePickerControlDO, T>(parent, pageControls);
            LoadControlAndData<BarcodeScannerControlDO, T>(parent, pageControls);
            LoadControlAndData<GeoLocatorControlDO, T>(parent, pageControls);
            LoadControlAndData<UploaderControlDO, T>(parent, pageControls);
            LoadControlAndData<BoxViewControlDO, T>(parent, pageControls);
            LoadControlAndData<RepeaterControlDO, T>(parent, pageControls);
            LoadControlAndData<SegmentedControlDO, T>(parent, pageControls);
            LoadControlAndData<PagerViewDO, T>(parent, pageControls);
            LoadControlAndData<AutocompleteControlDO, T>(parent, pageControls);
            LoadControlAndData<DateTimePickerControlDO, T>(parent, pageControls);

            // Containers (page layout, pager view, list view) receive all their children sorted by
            // ControlOrder. Composite controls pick out parts instead: buttons are told apart by
            // their Type string, and the first image and first text box found are taken. For the
            // geo locator, the first text box becomes latitude and the second becomes longitude,
            // in the order the query returned them. A repeater takes its add button, remove button
            // and template from ControlOrder 0, 1 and 2. Any part with no match is set to null.
            if (parent is PageLayoutDO)
                (parent as PageLayoutDO).PageControls = pageControls.OrderBy(p => p.ControlOrder).ToList();

            else if (parent is PagerViewDO)
                (parent as PagerViewDO).Pages = pageControls.OrderBy(p => p.ControlOrder).ToList();
            
            else if (parent is ListViewControlDO)
                (parent as ListViewControlDO).Controls = pageControls.OrderBy(p => p.ControlOrder).ToList();

            else if (parent is ImagePickerControlDO)
            {
                (parent as ImagePickerControlDO).CameraButtonControlDO = pageControls.Where(item => item is ButtonControlDO && (item as ButtonControlDO).Type == "camera").FirstOrDefault() as ButtonControlDO;
                (parent as ImagePickerControlDO).GalleryButtonControlDO = pageControls.Where(item => item is ButtonControlDO && (item as ButtonControlDO).Type == "gallery").FirstOrDefault() as ButtonControlDO;
                (parent as ImagePickerControlDO).ImageControlDO = pageControls.Where(item => item is ImageControlDO).FirstOrDefault() as ImageControlDO;
                (parent as ImagePickerControlDO).TextboxControlDO = pageControls.Where(item => item is TextBoxControlDO).FirstOrDefault() as TextBoxControlDO;
                (parent as ImagePickerControlDO).RemoveButtonControlDO = pageControls.Where(item => item is ButtonControlDO && (item as ButtonControlDO).Type == "remove").FirstOrDefault() as ButtonControlDO;
                (parent as ImagePickerControlDO).AnnotateButtonControlDO = pageControls.Where(item => item is ButtonControlDO && (item as ButtonControlDO).Type == "annotate").FirstOrDefault() as ButtonControlDO;
            }
            else if (parent is BarcodeScannerControlDO)
            {
                (parent as BarcodeScannerControlDO).CameraButtonControlDO = pageControls.Where(item => item is ButtonControlDO && (item as ButtonControlDO).Type == "camera").FirstOrDefault() as ButtonControlDO;
                (parent as BarcodeScannerControlDO).GalleryButtonControlDO = pageControls.Where(item => item is ButtonControlDO && (item as ButtonControlDO).Type == "gallery").FirstOrDefault() as ButtonControlDO;
                (parent as BarcodeScannerControlDO).ImageControlDO = pageControls.Where(item => item is ImageControlDO).FirstOrDefault() as ImageControlDO;
                (parent as BarcodeScannerControlDO).TextboxControlDO = pageControls.Where(item => item is TextBoxControlDO).FirstOrDefault() as TextBoxControlDO;
            }

            else if (parent is GeoLocatorControlDO)
            {
                (parent as GeoLocatorControlDO).MapButtonControlDO = pageControls.Where(item => item is ButtonControlDO && (item as ButtonControlDO).Type == "map").FirstOrDefault() as ButtonControlDO;
                (parent as GeoLocatorControlDO).LatitudeTextboxControlDO = pageControls.Where(item => item is TextBoxControlDO).FirstOrDefault() as TextBoxControlDO;
                (parent as GeoLocatorControlDO).LongitudeTextboxControlDO = pageControls.Where(item => item is TextBoxControlDO).Skip(1).FirstOrDefault() as TextBoxControlDO;
            }

            else if (parent is UploaderControlDO)
            {
                (parent as UploaderControlDO).BrowseButtonControlDO = pageControls.Where(item => item is ButtonControlDO && (item as ButtonControlDO).Type == "gallery").FirstOrDefault() as ButtonControlDO;
                (parent as UploaderControlDO).ImageControlDO = pageControls.Where(item => item is ImageControlDO).FirstOrDefault() as ImageControlDO;
                (parent as UploaderControlDO).TextboxControlDO = pageControls.Where(item => item is TextBoxControlDO).FirstOrDefault() as TextBoxControlDO;
            }
            else if (parent is RepeaterControlDO)
            {
                (parent as RepeaterControlDO).AddButtonDO = pageControls.Where(item => item is ButtonControlDO && item.ControlOrder == 0).FirstOrDefault() as ButtonControlDO;
                (parent as RepeaterControlDO).RemoveButtonDO = pageControls.Where(item => item is ButtonControlDO && item.ControlOrder == 1).FirstOrDefault() as ButtonControlDO;
                (parent as RepeaterControlDO).TemplateControlDO = pageControls.Where(item => item != null && item.ControlOrder == 2).FirstOrDefault();
            }
        }

        /// <summary>
        /// Reads the table for Child, keeps the rows that belong under parent, appends each one to
        /// pageControls and loads its related data. Rows whose type can hold children are then
        /// loaded depth-first through LoadChildControlsData, so the whole subtree is filled before
        /// the next sibling row is handled.
        /// </summary>
        void LoadControlAndData<Child, Parent>(Parent parent, List<ControlDO> pageControls)
            where Child : ControlDO, new()
            where Parent : ControlDO, new()
        {
            // Both PageID and ParentID must match. A row whose ParentID equals parent.ID but that
            // lies on a different page is therefore not taken.
            var child = database.Table<Child>().Where(p => p.PageID == parent.PageID && p.ParentID == parent.ID).ToList();

            foreach (var item in child)
            {
                // The object is added to the list before its data and children are loaded. The
                // same instance is filled in afterwards, so the entry in pageControls shows the
                // completed control.
                pageControls.Add(item);
                LoadControlData(item);

                // These typeof checks supply a concrete type argument for the recursive call,
                // which needs the new() constraint. Every other type, such as buttons or labels,
                // is treated as a leaf and is not searched for children.
                if (typeof(Child) == typeof(PageLayoutDO))
                    LoadChildControlsData(item as PageLayoutDO);
                else if (typeof(Child) == typeof(PagerViewDO))
                    LoadChildControlsData(item as PagerViewDO);
                else if (typeof(Child) == typeof(ListViewControlDO))
                    LoadChildControlsData(item as ListViewControlDO);
                else if (typeof(Child) == typeof(ImagePickerControlDO))
                    LoadChildControlsData(item as ImagePickerControlDO);
                else if (typeof(Child) == typeof(BarcodeScannerControlDO))
                    LoadChildControlsData(item as BarcodeScannerControlDO);
                else if (typeof(Child) == typeof(GeoLocatorControlDO))
                    LoadChildControlsData(item as GeoLocatorControlDO);
                else if (typeof(Child) == typeof(UploaderControlDO))
                    LoadChildControlsData(item as UploaderControlDO);
                else if (typeof(Child) == typeof(RepeaterControlDO))
                    LoadChildControlsData(item as RepeaterControlDO);
            }
        }

        /// <summary>
        /// Replaces each related collection on control with a fresh list built from the database,
        /// so loading the same control twice does not duplicate entries. Actions, bindings and
        /// validations match on control.ID alone. Permissions also require ComponentType "control",
        /// and mappings require both the page ID and the control ID to match.
        /// </summary>
        void LoadControlData(ControlDO control)
        {
            //Load Actions
            control.Actions = new List<ActionDO>();

            // Each action gets a new Triggers collection, so triggers from an earlier load are
            // dropped rather than added to.
            foreach (var action in database.Table<ActionDO>().Where(p => p.PageControlID == control.ID).ToList())
            {
                control.Actions.Add(action);

                //Load Triggers
                action.Triggers = new ObservableCollection<TriggerDO>();
                // Sorting by TriggerOrder sets the order in action.Triggers. For example, rows
                // with TriggerOrder 2, 0 and 1 are added as 0, 1, 2.
                foreach (var trigger in database.Table<TriggerDO>().Where(p => p.ControlActionID == action.ID).OrderBy(t => t.TriggerOrder).ToList())
                {
                    // Each trigger's LoadData is called before the trigger is added, so the
                    // collection only ever holds triggers that have already been through it.
                    trigger.LoadData();
                    action.Triggers.Add(trigger);
                }
            }

            //Load Bindings
            control.Bindings = new List<BindingDO>();

            foreach (var binding in database.Table<BindingDO>().Where(p => p.PageControlID == control.ID).ToList())
                control.Bindings.Add(binding);

            //Load Validations
            control.Validations = new List<ValidationDO>();

            foreach (var validation in database.Table<ValidationDO>().Where(p => p.ControlID == control.ID).ToList())
                control.Validations.Add(validation);

            //Load Permissions
            control.Permissions = database.Table<PermissionDO>().Where(p => p.ComponentID == control.ID && p.ComponentType == "control").ToList();

            //Load Mappings
            control.Mappings = new List<MappingDO>();

            // Mappings use the field names pageIDField and page_ControlIDField and are keyed by
            // page and control together, unlike actions and bindings, which match on the control
            // ID only.
            foreach (var mapping in database.Table<MappingDO>().Where(p => p.pageIDField == control.PageID && p.page_ControlIDField == control.ID).ToList())
                control.Mappings.Add(mapping);
        }

        /// <summary>
        /// Runs the synchronous delete on a thread-pool task so the calling thread is not blocked.
        /// An exception thrown by Delete comes out when the returned task is awaited.
        /// </summary>
        public async Task DeleteNotificationInstance(PushNotificationDO notificationInstance)
        {
            await Task.Run(() => database.Delete(notificationInstance));
        }

        /// <summary>
        /// Does the same background delete for app notification instances. The compiler picks this
        /// overload or the one above from the argument's compile-time type.
        /// </summary>
        public async Task DeleteNotificationInstance(AppNotificationInstanceDO notificationInstance)
        {
            await Task.Run(() => database.Delete(notificationInstance));
        }

    }
}
