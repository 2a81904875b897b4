/*
 * Decides, for every PermissionType value, whether the logged-in user holds that permission, and
 * returns a map from each value to true or false. A type with no matching PermissionDO entry is
 * allowed. Once entries exist, the type is allowed only if one of them lists a role the user has
 * or, failing that, its expression evaluates true against the given context.
 */
using BraraTor.BL;
using BraraTor.Data.DO;
using BraraTor.Logging;
using BraraTor.MMPServiceClient;
using Miracle.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraraTor.Security
{
    public class PermissionManager
    {


        static Logger log = Logger.GetInstance("PermissionManager");
        /// <summary>
        /// A null permissions list allows every type; entries match a type when their Type string
        /// equals the enum member's name.
        /// </summary>
        public static Dictionary<PermissionType, bool> GetAllowedPermissionTypes(List<PermissionDO> permissions, Object context)
        {

            LoginUserDO loggedInUser = AppController.GetInstance().LoggedInUser;
            Dictionary<PermissionType, bool> allowedPermissionTypes = new Dictionary<PermissionType, bool>();

            foreach (var permissionType in Enum.GetValues(typeof(PermissionType)))
            {
                bool isAllowed = true;

                if (permissions != null)
                {
                    // Any entry for the type switches the default to denied, so the loop below
                    // must grant it.
                    if (permissions.Where(item => item.Type == permissionType.ToString()).ToList().Count > 0)
                    {
                        isAllowed = false;
                    }

                    foreach (PermissionDO permission in permissions.Where(item => item.Type == permissionType.ToString()).ToList())
                    {
                        // Once an earlier entry has granted the type, later entries are skipped.
                        if (isAllowed)
                        {
                            break;
                        }
                        // Example: Roles "Admin;Editor" and a user holding Editor grant the type
                        // at the second name; names compare exactly, including case.
                        string[] roles = permission.Roles.Split(';');

                        for (int i = 0; i < roles.Length; i++)
                        {
                            var role = roles[i];
                            // With no logged-in user or a null role list, the type stays denied,
                            // leaving only the expression to grant it.
                            if (loggedInUser != null)
                            {
                                if (loggedInUser.Roles != null)
                                {
                                    if (loggedInUser.Roles.Where(item => item.Name == role).Count() > 0)
                                    {
                                        isAllowed = true;
                                        break;
                                    }
                                    isAllowed = false;
                                }
                            }
                        }

                        if (!isAllowed)
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(permission.Expression))
                                {
                                    // Only InvalidCastException is caught and logged, which leaves
                                    // the type denied; any other exception from evaluation leaves
                                    // this method.
                                    isAllowed = ExpressionEngine.Eval<bool>(context, permission.Expression, true);
                                }
                            }
                            catch (InvalidCastException e)
                            {
                                log.log(Logger.LogLevel.ERROR, "Error at evaluating permission's expression", e);
                            }
                        }

                    }
                }

                allowedPermissionTypes.Add((PermissionType)permissionType, isAllowed);
            }

            return allowedPermissionTypes;
        }
    }
}
