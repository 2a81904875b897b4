/*
 * Hands device-feature trigger actions (maps, browser, call, text, email, save contact) to the
 * resolved IMiraclePhoneManager, after first evaluating each trigger parameter through
 * ExpressionWithFallback. Before a pending submission is sent, ThrowErrorIfSubmissionDODirty
 * checks that the local entity rows behind its GUIDs, and their parent rows, exist and are synced;
 * it throws with a user-facing message otherwise. ReplaceParentGuidIfPresent then rewrites GUID
 * placeholders in the submission data with server ids. It uses the NavigateSubmissionData
 * overloads, which walk nested key/value lists recursively and change them in place.
 * BuildExpressionData builds the context stack that GetCreateTaskParam and other callers evaluate
 * expressions against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miracle.Expressions;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Logging;
using BraraTor.Security;
using BraraTor.Telephony;
using BraraTor.UI;
using BraraTor.UI.Controls;
using Newtonsoft.Json;
using XLabs.Ioc;
using Xamarin.Forms;

namespace BraraTor.BL {
	public partial class AppController {
		/// <summary>
		/// Dispatches on the AppName parameter, compared ignoring case; any other value, including
		/// null, does nothing. Maps passes Name, Latitude and Longitude as evaluated strings, even
		/// when they evaluate to null. Browser navigates only when a Url parameter exists.
		/// </summary>
		void OpenAppAction(ActionArgs args, TriggerDO trigger, PageContext context) {
			var app = trigger.GetParam<string>("AppName");
			if ("Maps".Equals (app, StringComparison.OrdinalIgnoreCase)) {
				var name = trigger.GetParam<string> ("Name");
				var latitude = trigger.GetParam<string> ("Latitude");
				var longitude = trigger.GetParam<string> ("Longitude");
				name = ExpressionWithFallback<string> (name, args);
				latitude = ExpressionWithFallback<string> (latitude, args);
				longitude = ExpressionWithFallback<string> (longitude, args);
				Resolver.Resolve<IMiraclePhoneManager>().NavigateMap(name, latitude, longitude);
			}

			else if ("Browser".Equals (app, StringComparison.OrdinalIgnoreCase)) {
				var url = trigger.GetParam<string> ("Url");
				if (url != null) {
					url = ExpressionWithFallback<string> (url, args);
					Resolver.Resolve<IMiraclePhoneManager>().NavigateUrl (url);
				}
			}
		}

		/// <summary>
		/// Reads the trigger parameter named paramName and evaluates it as an expression. If that
		/// yields null and the text names a page control, it reads an attribute of that control
		/// instead. For example, attName "Title" with attributeName "Text" evaluates
		/// Controls["Title"].Text. Any exception is swallowed and gives null, as does a null result
		/// with no matching control.
		/// </summary>
		object GetCreateTaskParam(ActionArgs args, TriggerDO trigger, string paramName, string attributeName)
		{
			try
			{
				var attName = trigger.GetParam<string>(paramName);
				var data = ExpressionEngine.Eval<object>(args.PageContext, BuildExpressionData(attName, args), null);
				if (data == null)
				{
					if (args.PageContext.Controls.ContainsKey(attName))
					{
						return ExpressionWithFallback<object>("Controls[\"" + attName + "\"]." + attributeName, args);
					}
				}
				else
				{
					return data;
				}

			}
			catch (Exception)  { }

			return null;
		}

		/// <summary>
		/// The evaluated number is passed on only when it is not null; otherwise the action
		/// silently does nothing.
		/// </summary>
		void CallNumberAction(ActionArgs args, TriggerDO trigger, PageContext context) {
			var number = trigger.GetParam<string>("Number");
			number = ExpressionWithFallback<string>(number, args);
			if (number != null) {
				Resolver.Resolve<IMiraclePhoneManager>()
					.CallNumber(number);
			}
		}
		/// <summary>
		/// Same pattern as CallNumberAction, but it opens a text message instead of a call.
		/// </summary>
		void TextNumberAction(ActionArgs args, TriggerDO trigger, PageContext context) {
			var number = trigger.GetParam<string>("Number");
			number = ExpressionWithFallback<string>(number, args);
			if (number != null) {
				Resolver.Resolve<IMiraclePhoneManager>()
					.TextNumber(number);
			}
		}
		/// <summary>
		/// Same null rule as the call and text actions, applied to the evaluated Email parameter.
		/// </summary>
		void EmailContactAction(ActionArgs args, TriggerDO trigger, PageContext context) {
			var email = trigger.GetParam<string>("Email");
			email = ExpressionWithFallback<string>(email, args);
			if (email != null) {
				Resolver.Resolve<IMiraclePhoneManager>()
					.SendEmail(email);
			}
		}
		/// <summary>
		/// All five keys are always added, even when their expressions evaluate to null, so the
		/// phone manager always receives the full set.
		/// </summary>
		void SaveContactAction(ActionArgs args, TriggerDO trigger, PageContext context) {
			var contact = new Dictionary<string, object>();
			contact.Add("Name", ExpressionWithFallback<string>(trigger.GetParam<string>("Name"), args));
			contact.Add("LastName", ExpressionWithFallback<string>(trigger.GetParam<string>("LastName"), args));
			contact.Add("Email", ExpressionWithFallback<string>(trigger.GetParam<string>("Email"), args));
			contact.Add("Work", ExpressionWithFallback<string>(trigger.GetParam<string>("Work"), args));
			contact.Add("Mobile", ExpressionWithFallback<string>(trigger.GetParam<string>("Mobile"), args));
			Resolver.Resolve<IMiraclePhoneManager>()
				.SaveContact(contact);
		}

		/// <summary>
		/// Only the first entity ID in DataGuid, and only the first GUID list under it, are
		/// checked. Each GUID must match a local row of that entity. If the entity has a parent,
		/// the row needs a foreign key, the parent row must exist, and it must hold a
		/// ParentRefField value. A list keyed -1 also needs the row's primary key. Each failure
		/// logs a tracking event and then throws.
		/// </summary>
		void ThrowErrorIfSubmissionDODirty(PendingSubmissionDO submissionDO)
		{
			try {
				// Tracking runs inside an empty catch so a logging failure cannot stop the
				// validation itself.
				InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID, "3284 Starting ThrowErrorIfSubmissionDODirty", loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion, null);
			} catch { }

			if (submissionDO != null && submissionDO.DataDO != null && submissionDO.DataDO.DataGuid != null) {
				var dataGuid = submissionDO.DataDO.DataGuid;
				if (dataGuid.Keys.Count >= 1) {
					var entityId = dataGuid.Keys.FirstOrDefault();
					var entity = metaData.AppEntities.Where(x => x.ID == entityId).FirstOrDefault();
					var guidLists = dataGuid[dataGuid.Keys.FirstOrDefault()];
					if (guidLists.Keys.Count > 0) {
						foreach (var guid in guidLists[guidLists.Keys.FirstOrDefault()]) {
							// DataString.Contains is a substring test on the row's serialized
							// text, not an exact field comparison.
							var entityData = entity.Data.Where(x => x.DataString.Contains(guid)).FirstOrDefault();
							if (entityData == null) {
								try {
									InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID, "3302 Entity not present, guid:" + guid, loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion, null);
								} catch { }
								throw new Exception("Entity not present. Please delete the pending submission or sync the entity again");
							}

							if (entity.ParentEntityID > 0) {
								var parentEntity = metaData.AppEntities.Where(x => x.ID == entity.ParentEntityID).FirstOrDefault();
								string foreignkeyValue = null;
								// EntityForeignKeyField takes precedence; the GUID foreign key
								// field is used only when the plain one is absent from the row.
								if (entityData.Data.Keys.Contains(entity.EntityForeignKeyField)) {
									foreignkeyValue = entityData.Data[entity.EntityForeignKeyField].ToString();
								}
								else if (entityData.Data.Keys.Contains(entity.EntityForeignKeyGuidField)) {
									foreignkeyValue = entityData.Data[entity.EntityForeignKeyGuidField].ToString();
								}

								if (foreignkeyValue == null) {
									try {
										InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID, "3322 Parent Entity reference is missing", loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion, null);
									} catch { }
									throw new Exception("Parent Entity reference is missing. Please delete the pending submission or sync the entity again");
								}

								// A parent row matches either by its local "guid" value or by its
								// ParentRefField value. This lets the stored foreign key be either
								// a GUID or an already synced id.
								var parentData = parentEntity.Data.Where(x => x.Data.ContainsKey("guid") && (string)x.Data["guid"] == foreignkeyValue
									|| x.Data.ContainsKey(entity.ParentRefField) && x.Data[entity.ParentRefField]?.ToString() == foreignkeyValue).FirstOrDefault();
								if (parentData == null) {
									try {
										InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID, "3329 Parent Entity not present", loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion, null);
									} catch { }
									throw new Exception("Parent Entity not present. Please delete the pending submission or sync the entity again");
								}

								// A missing or null ParentRefField on the parent row is treated as
								// the parent not yet having reached the server.
								object parentId;
								parentData.Data.TryGetValue(entity.ParentRefField, out parentId);
								if (parentId == null) {
									try {
										InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID, "3338 Parent Entity is not yet submitted", loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion, null);
									} catch { }
									throw new Exception("Parent Entity is not yet submitted");
								}
							}

							// The list key is compared to -1 here; for such lists the row must
							// already carry the entity's primary key field.
							if (guidLists.Keys.FirstOrDefault() == -1 && !entityData.Data.ContainsKey(entity.GetPrimaryKey())) {
								try {
									InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID, "3351 Entity not synced yet. Please submit the insert entity form first", loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion, null);
								} catch { }
								throw new Exception("Entity not synced yet. Please submit the insert entity form first");
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Walks every entity ID and every GUID in DataGuid. If the entity has a parent, the
		/// parent's GUID in the submission data is replaced with the parent's ParentRefField value.
		/// If the row has a primary key value, the GUID itself is replaced with that id and dropped
		/// from the entity's DataGuid lists. Returns true once any replacement succeeds. When
		/// DataGuid has no keys, it falls back to EntityIDList.
		/// </summary>
		bool ReplaceParentGuidIfPresent(PendingSubmissionDO submissionDO)
		{
			try {
				InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID, "3363 Starting ReplaceParentGuidIfPresent", loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion, null);
			} catch { }

			if (submissionDO != null && submissionDO.DataDO != null && submissionDO.DataDO.DataGuid != null) {
				var dataGuid = submissionDO.DataDO.DataGuid;
				if (dataGuid.Keys.Count > 0) {
					bool isReplaced = false;
					foreach (var entityId in dataGuid.Keys) {
						var entity = metaData.AppEntities.Where(x => x.ID == entityId).FirstOrDefault();
						var guidLists = dataGuid[entityId];
						if (guidLists.Keys.Count > 0) {
							// The lists are flattened, so each GUID is handled the same way
							// whatever key it was stored under.
							var guids = new List<string>();
							foreach (var list in guidLists.Values) {
								guids.AddRange(list);
							}
							if (guids != null && guids.Count > 0) {
								foreach (var guid in guids) {
									var entityData = entity.Data.Where(x => x.DataString.Contains(guid)).FirstOrDefault();
									if (entity.ParentEntityID > 0) {
										var parentEntity = metaData.AppEntities.Where(x => x.ID == entity.ParentEntityID).FirstOrDefault();
										if (entityData != null) {
											// Starts as an empty string, so if none of the three
											// fields exists the parent lookup compares against "".
											// The third fallback is a column named after the
											// parent entity, for example "Order_guid" for a parent
											// named "Order".
											string foreignkeyValue = "";
											if (entity.EntityForeignKeyField != null && entityData.Data.Keys.Contains(entity.EntityForeignKeyField)) {
												foreignkeyValue = entityData.Data[entity.EntityForeignKeyField].ToString();
											}
											else if (entity.EntityForeignKeyGuidField != null && entityData.Data.Keys.Contains(entity.EntityForeignKeyGuidField)) {
												foreignkeyValue = entityData.Data[entity.EntityForeignKeyGuidField].ToString();
											}
											else if (parentEntity != null && entityData.Data.Keys.Contains(parentEntity.Name + "_guid")) {
												foreignkeyValue = entityData.Data[parentEntity.Name + "_guid"].ToString();
											}

											var parentData = parentEntity.Data.Where(x => x.Data.ContainsKey("guid") && (string)x.Data["guid"] == foreignkeyValue
												|| x.Data.ContainsKey(entity.ParentRefField) && x.Data[entity.ParentRefField].ToString() == foreignkeyValue).FirstOrDefault();
											object parentId = null;
											parentData?.Data.TryGetValue(entity.ParentRefField, out parentId);
											object parentGuid = null;
											parentData?.Data.TryGetValue("guid", out parentGuid);
											// Both the parent's server id and its GUID must be
											// known before anything in the submission data is
											// rewritten.
											if (parentId != null && parentGuid != null && submissionDO.DataDO.Data != null) {
												foreach (var keyValue in submissionDO.DataDO.Data) {
													bool replaced = NavigateSubmissionData(keyValue, (string)parentGuid, parentId.ToString());
													// isReplaced only moves from false to true, so later
													// calls that find nothing cannot reset it.
													if (!isReplaced) {
														isReplaced = replaced;
													}
												}
											}
										}
									}

									if (entityData != null && entity.GetPrimaryKey() != null && entityData.Data != null && entityData.Data.ContainsKey(entity.GetPrimaryKey()) && entityData.Data[entity.GetPrimaryKey()] != null) {
										var id = entityData.Data[entity.GetPrimaryKey()].ToString();
										if (submissionDO.DataDO.Data != null) {
											foreach (var keyValue in submissionDO.DataDO.Data) {
												bool replaced = NavigateSubmissionData(keyValue, guid, id);
												if (!isReplaced) {
													isReplaced = replaced;
												}
											}
											// isReplaced is shared across all GUIDs and entities,
											// so once set this removal runs for each later GUID
											// with a primary key. Removing the GUID from DataGuid
											// stops ThrowErrorIfSubmissionDODirty from checking it
											// again. Only the inner lists change, not the
											// dictionary, so enumerating its Keys stays valid.
											if (isReplaced) {
												foreach (var key in submissionDO.DataDO.DataGuid[entityId].Keys) {
													if (submissionDO.DataDO.DataGuid[entityId][key].Contains(guid)) {
														submissionDO.DataDO.DataGuid[entityId][key].Remove(guid);
													}
												}
											}
										}
									}
								}
							}
						}
					}
					return isReplaced;
				}

				// Used only when DataGuid exists but has no keys: GUIDs are matched against rows
				// of the first entity in EntityIDList.
				if (submissionDO.EntityIDList != null && submissionDO.EntityIDList.Count > 0) {
					var firstEntityId = submissionDO.EntityIDList.FirstOrDefault();
					var firstEntity = metaData.AppEntities.Where(x => x.ID == firstEntityId).FirstOrDefault();
					bool isReplaced = false;
					// Stops at the first data entry that reports a replacement, so later entries
					// are left untouched.
					foreach (var keyValue in submissionDO.DataDO.Data) {
						isReplaced = NavigateSubmissionData(keyValue, firstEntity);
						if (isReplaced) {
							break;
						}
					}
					return isReplaced;
				}
			}

			return false;
		}
		/// <summary>
		/// Scans the top-level values of one data entry. Each string is looked up as a row GUID of
		/// the entity, and the last match found wins. Nested pair lists go to
		/// NavigateSubmissionData2. The swap happens after the loop, because changing the list
		/// during foreach would throw. The id is appended at the end, so ["g1","a"] with g1 mapped
		/// to 42 becomes ["a","42"].
		/// </summary>
		bool NavigateSubmissionData(KeyValuePair<int, List<object>> keyValue, AppEntityDO entity)
		{
			bool isReplaced = false;
			var values = keyValue.Value;
			bool isGuidFound = false;
			string guidToReplace = "";
			string id = "";
			foreach (var value in values) {
				if (value is string) {
					var candidate = (string)value;
					var entityData = entity.Data.Where(x => x.Data.ContainsKey("guid") && (string)x.Data["guid"] == candidate).FirstOrDefault();
					if (entityData != null && entity.GetPrimaryKey() != null && entityData.Data != null && entityData.Data.ContainsKey(entity.GetPrimaryKey()) && entityData.Data[entity.GetPrimaryKey()] != null) {
						guidToReplace = candidate;
						id = entityData.Data[entity.GetPrimaryKey()].ToString();
						isGuidFound = true;
					}
				}
				else if (value is List<KeyValuePair<int, object>>) {
					foreach (var child in (List<KeyValuePair<int, object>>)value) {
						bool replaced = NavigateSubmissionData2(child, entity);
						if (!isReplaced) {
							isReplaced = replaced;
						}
					}
				}
			}

			if (isGuidFound) {
				values.Remove(guidToReplace);
				values.Add(id);
				isReplaced = true;
			}
			return isReplaced;
		}

        /// <summary>
        /// Only descends when the value is itself a list of pairs. String items are matched as row
        /// GUIDs, and any other item is recursed into. Within one list only the last matching pair
        /// is replaced; it keeps its key but moves to the end of the list.
        /// </summary>
        private bool NavigateSubmissionData2(KeyValuePair<int, object> keyValue, AppEntityDO entity)
        {
            bool found = false;
            object value = keyValue.Value;
            if (value is List<KeyValuePair<int, object>>)
            {
                List<KeyValuePair<int, object>> list = value as List<KeyValuePair<int, object>>;
                bool foundGuid = false;
                string pkID = "";
                KeyValuePair<int, object> removeKeyValue = new KeyValuePair<int, object>();
                foreach (KeyValuePair<int, object> item in list)
                {
                    if (item.Value is string)
                    {
                        AppEntityDataDO entityData = entity.Data.Where(x => x.Data.ContainsKey("guid") && ((string)(x.Data["guid"])) == ((string)item.Value)).FirstOrDefault();
                        if (entityData != null && entity.GetPrimaryKey() != null && entityData.Data != null && entityData.Data.ContainsKey(entity.GetPrimaryKey()) && entityData.Data[entity.GetPrimaryKey()] != null)
                        {
                            pkID = entityData.Data[entity.GetPrimaryKey()].ToString();
                            foundGuid = true;
                            removeKeyValue = item;
                            found = true;
                        }
                    }
                    else
                    {
                        bool child = NavigateSubmissionData2(item, entity);
                        if (!found)
                            found = child;
                    }
                }
                if (foundGuid == true)
                {
                    list.Remove(removeKeyValue);
                    // If the primary key renders as an empty string, the GUID pair is removed with
                    // nothing added in its place.
                    if (pkID != "")
                        list.Add(new KeyValuePair<int, object>(removeKeyValue.Key, pkID));
                }
            }
            return found;
        }

        /// <summary>
        /// Same walk as the entity-based overload, but with one known GUID and id. List.Remove
        /// drops only the first occurrence, so a GUID listed twice leaves one copy behind.
        /// </summary>
        private bool NavigateSubmissionData(KeyValuePair<int, List<object>> keyValue, string guidToReplace, string pkID)
        {
            bool found = false;
            List<object> value = keyValue.Value;
            bool foundGuid = false;
            foreach (object item in value)
            {
                if (item is string)
                {
                    if ((string)item == guidToReplace)
                    {
                        foundGuid = true;
                    }
                }
                else if (item is List<KeyValuePair<int, object>>)
                {
                    foreach (KeyValuePair<int, object> child in (item as List<KeyValuePair<int, object>>))
                    {
                        bool found2 = NavigateSubmissionData2(child, guidToReplace, pkID);
                        // found is sticky; nested replacements count toward the result even when
                        // the top level holds no match.
                        if (!found) found = found2;
                    }
                }
            }
            if (foundGuid == true)
            {
                value.Remove(guidToReplace);
                value.Add(pkID);
                found = true;
            }

            return found;
        }

        /// <summary>
        /// Recursive form of the fixed-GUID replacement. Matching pairs keep their key but get pkID
        /// as the value, and are moved to the end of their list.
        /// </summary>
        private bool NavigateSubmissionData2(KeyValuePair<int, object> keyValue, string guidToReplace, string pkID)
        {
            bool found = false;
            object value = keyValue.Value;
            if (value is List<KeyValuePair<int, object>>)
            {
                List<KeyValuePair<int, object>> list = value as List<KeyValuePair<int, object>>;
                bool foundGuid = false;
                KeyValuePair<int, object> removeKeyValue = new KeyValuePair<int, object>();
                foreach (KeyValuePair<int, object> item in list)
                {
                    if (item.Value is string)
                    {
                        if ((string)item.Value == guidToReplace)
                        {
                            foundGuid = true;
                            removeKeyValue = item;
                            found = true;
                        }
                    }
                    else
                    {
                        bool child = NavigateSubmissionData2(item, guidToReplace, pkID);
                        if (!found) found = child;
                    }
                }
                if (foundGuid == true)
                {
                    list.Remove(removeKeyValue);
                    list.Add(new KeyValuePair<int, object>(removeKeyValue.Key, pkID));
                }
            }

            return found;
        }

        /// <summary>
        /// Walks up from the UI control through Parent to the nearest element with a
        /// BindingContext. It then builds ExpressionData over the page and global contexts and
        /// copies the monitor flag.
        /// </summary>
        internal static ExpressionData BuildExpressionData(string expression, ActionArgs args, bool monitor = false)
        {

            Element root = args.UIControl;
            object diagContext = null;
            while (root != null)
            {
                if (root.BindingContext != null)
                {
                    diagContext = root.BindingContext;
                    break;
                }
                root = root.Parent;
            }
            ExpressionData data = new ExpressionData(expression, (MiracleBindingContext)args.PageContext,
                (MiracleBindingContext)args.PageContext.Global, false, true);
            data.MonitorExpression = monitor;
            // The nearest binding context is pushed only if the stack does not already hold it, so
            // the same object is never stacked twice.
            if (diagContext != null && !data.Contexts.Contains(diagContext))
                data.Contexts.Push(diagContext);
            // For a MiracleListView with row data, that data is pushed after the binding context,
            // so it sits above it on the stack.
            if (args.UIControl is MiracleListView && args.Data != null)
                data.Contexts.Push(args.Data);
            return data;
        }
	}
}
