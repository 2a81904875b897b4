/*
 * Saves data objects through the local stores and reads them back. Pending submissions, users, web
 * view credentials, entity rows and a geo locator page go through AppDatabase; app metadata with
 * its pages goes through MiracleFileDatabase. Every test takes its own app IDs in the range 101 to
 * 109, so rows that other tests leave in the same store stay out of its queries. The constructor
 * runs before each test, because xUnit builds a new instance of the class for every test.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Enums;
using Xunit;

namespace BraraTor.Tests.Data
{
    /// <summary>
    /// The local store (AppDatabase on a SQLite file, MiracleFileDatabase on JSON files) in a temp
    /// folder; each test uses its own app ID.
    /// </summary>
    public class LocalStoreTests
    {
        public LocalStoreTests()
        {
            TempPlatform.Init();
        }

        /// <summary>
        /// Builds a submission that is not a draft unless asked. Its DataDO carries the same ID and
        /// app ID and one form value, note = hello. An entityID of 0 is used below for a submission
        /// with no entity.
        /// </summary>
        private static PendingSubmissionDO Pending(long id, int appID, string loginID, int entityID, bool draft = false)
        {
            return new PendingSubmissionDO
            {
                ID = id,
                AppID = appID,
                LoginID = loginID,
                EntityID = entityID,
                EntityName = "Visit",
                PageTitle = "Visit form",
                CreatedOn = DateTime.UtcNow,
                Draft = draft,
                DataType = SubmissionType.MixedData,
                DataDO = new PendingSubmissionDataDO { ID = id, AppID = appID, FormDataIn = new Dictionary<string, object> { { "note", "hello" } } }
            };
        }

        [Fact]
        public async Task PendingSubmissionIsSavedAndLoadedBackWithItsData()
        {
            var db = await AppDatabase.GetInstance();
            var login = new LoginUserDO { AppID = "101", LoginID = "ann" };
            await db.SavePendingSubmission(Pending(1011, 101, "ann", 5), true);

            // With -1, -1 and false, the single non-draft submission of ann in app 101 comes back.
            var loaded = Assert.Single(await db.LoadPendingSubmissions(login, -1, -1, false));
            Assert.Equal("Visit form", loaded.PageTitle);
            Assert.Equal(SubmissionType.MixedData, loaded.DataType);
            // DataDO is read only after awaiting RebuildData on the loaded submission.
            await loaded.RebuildData();
            Assert.Equal("hello", loaded.DataDO.FormDataIn["note"]);
        }

        [Fact]
        public async Task PendingSubmissionsAreGroupedByEntityAndKeptApartFromDraftsAndOtherUsers()
        {
            var db = await AppDatabase.GetInstance();
            var login = new LoginUserDO { AppID = "102", LoginID = "bob" };
            // Four rows: 1021 is bob's on entity 7, 1022 is bob's with entity 0, 1023 is bob's
            // draft on 7 and 1024 is eve's on 7.
            await db.SavePendingSubmission(Pending(1021, 102, "bob", 7), false);
            await db.SavePendingSubmission(Pending(1022, 102, "bob", 0), false);
            await db.SavePendingSubmission(Pending(1023, 102, "bob", 7, draft: true), false);
            await db.SavePendingSubmission(Pending(1024, 102, "eve", 7), false);
            var entities = new[] { new AppEntityDO { ID = 7, Name = "Visit" } };

            // Grouped by entity name: entity 7 maps to Visit, and entity 0, which matches none of
            // the given entities, lands under Miscellaneous. The draft and eve's row are left out
            // of both groups.
            var byEntity = await db.LoadPendingSubmissions(login, entities);

            Assert.Equal(1021, Assert.Single(byEntity["Visit"]).ID);
            Assert.Equal(1022, Assert.Single(byEntity["Miscellaneous"]).ID);
            // The draft comes back when asked for with entity 7 and the draft flag true.
            Assert.Equal(1023, Assert.Single(await db.LoadPendingSubmissions(login, -1, 7, true)).ID);

            await db.DeletePendingSubmission(byEntity["Visit"][0]);
            // After the delete the Visit group is still returned, now empty.
            Assert.Empty((await db.LoadPendingSubmissions(login, entities))["Visit"]);
        }

        [Fact]
        public async Task LoggedInUserIsFoundAgainByAppWithRolesAndVariables()
        {
            var db = await AppDatabase.GetInstance();
            var user = new LoginUserDO
            {
                AppID = "103",
                LoginID = "cat",
                Username = "Cat",
                IsLoggedIn = true,
                Roles = new List<UserRoleDO> { new UserRoleDO { ID = "103-cat-admin", AppID = "103", LoginID = "cat", Name = "admin" } },
                Variables = new Dictionary<string, Dictionary<string, dynamic>> { { "SyncTimes", new Dictionary<string, dynamic> { { "Visit", 3 } } } }
            };
            await db.SaveUser(user);

            // The user is looked up by the number 103, although it was saved with AppID as the
            // string "103".
            var found = await db.GetLoggedInUserForApp(103);
            Assert.Equal("Cat", found.Username);
            Assert.Equal("admin", Assert.Single(found.Roles).Name);
            // Variables come back with the whole number 3 as a long, so it is boxed into object
            // and compared with 3L.
            object syncTime = found.Variables["SyncTimes"]["Visit"];
            Assert.Equal(3L, syncTime);
            Assert.Null(await db.GetLoggedInUserForApp(104));

            // Saving the same user with IsLoggedIn false makes GetLoggedInUserForApp return null,
            // while LoadExistingUser still finds the row by app and login.
            found.IsLoggedIn = false;
            await db.SaveUser(found);
            Assert.Null(await db.GetLoggedInUserForApp(103));
            Assert.Equal("cat", (await db.LoadExistingUser(103, "cat")).LoginID);
        }

        [Fact]
        public async Task CredentialsAreStoredEncryptedAndReadBack()
        {
            var db = await AppDatabase.GetInstance();
            var user = new LoginUserDO { AppID = "108", LoginID = "fay" };
            await db.SaveWebViewCredentials(user, "https://intranet.example", "Fay", "s3cret");

            // The HTTP auth lookup returns the password as stored, which is not the plain text,
            // while GetWebViewCredentials gives it back as it was saved.
            Assert.NotEqual("s3cret", (await db.GetHTTPAuthCredentials(user, "https://intranet.example")).Password);
            Assert.Equal("s3cret", (await db.GetWebViewCredentials(user, "https://intranet.example")).Password);
            // The lookup by user name alone finds the row when given FAY for the saved Fay.
            Assert.Equal("s3cret", (await db.GetWebViewCredentials("FAY")).Password);
            // Credentials are kept per URL, so another URL gives null.
            Assert.Null(await db.GetWebViewCredentials(user, "https://other.example"));
        }

        [Fact]
        public async Task EntityRowsOfAUserAreStoredAndStaleOnesDropped()
        {
            var db = await AppDatabase.GetInstance();
            var user = new LoginUserDO { AppID = "105", LoginID = "dan" };
            // The entity needs a login, so rows are saved under the user. The row ID comes from
            // the ID value, as the check on row 1 below shows.
            var entity = new AppEntityDO { ID = 105, Name = "Stock", RequiresLogin = true, Fields = new ObservableCollection<AppEntityFieldDO> { new AppEntityFieldDO { FieldName = "[ID]", IsPrimaryKey = true } } };
            entity.Data = new ObservableCollection<AppEntityDataDO>
            {
                new AppEntityDataDO(entity, user, new Dictionary<string, object> { { "ID", 1 }, { "name", "bolts" } }),
                new AppEntityDataDO(entity, user, new Dictionary<string, object> { { "ID", 2 }, { "name", "nuts" } })
            };
            db.SaveEntityDataSync(entity, user);
            // rows are told apart by their save time to the second
            await Task.Delay(1100);
            // Row 2 is not in the second save, so its older save time marks it as stale and it is
            // dropped.
            entity.Data.RemoveAt(1);
            db.SaveEntityDataSync(entity, user);

            var row = Assert.Single(await db.LoadEntityData(user, entity));
            // Data is read after LoadData. The key comes back as the string "1", though it was
            // saved as the int 1.
            row.LoadData();
            Assert.Equal("1", row.ID);
            Assert.Equal("bolts", row.Data["name"]);
            // Another login of the same app sees none of dan's rows.
            Assert.Empty(await db.LoadEntityData(new LoginUserDO { AppID = "105", LoginID = "other" }, entity));

            // the async save is done when its task is
            entity.Data.Add(new AppEntityDataDO(entity, user, new Dictionary<string, object> { { "ID", 3 }, { "name", "washers" } }));
            await db.SaveEntityData(entity, user);
            Assert.Equal(2, (await db.LoadEntityData(user, entity)).Count);
        }

        [Fact]
        public async Task AGeoLocatorIsLoadedBackWithItsLatitudeAndLongitudeBoxes()
        {
            var db = await AppDatabase.GetInstance();
            var geo = new GeoLocatorControlDO
            {
                ID = 1092, PageID = 1091, ParentID = 1090,
                MapButtonControlDO = new ButtonControlDO { ID = 1093, PageID = 1091, Type = "map" },
                LatitudeTextboxControlDO = new TextBoxControlDO { ID = 1094, PageID = 1091 },
                LongitudeTextboxControlDO = new TextBoxControlDO { ID = 1095, PageID = 1091 }
            };
            // The geo locator sits in layout 1090 of page 1091, and its map button and both text
            // boxes carry page 1091 too. Connectors and actions are given as empty lists.
            var page = new PageDO { PageID = 1091, AppID = 109, AppPageID = 109, Connectors = new List<PageConnectorDO>(), Actions = new List<ActionDO>(), PageLayouts = new List<PageLayoutDO> { new PageLayoutDO { ID = 1090, PageID = 1091, ParentID = 1091, PageControls = new List<ControlDO> { geo } } } };
            await db.SaveAppMetaData(new AppMetaDataDO
            {
                AppID = 109,
                App = new AppInfoDO { AppID = 109 },
                AppPages = new List<AppPageDO> { new ContentPageDO { AppID = 109, AppPageID = 109, Page = page } },
                AppCategories = new ObservableCollection<AppCategoryDO>(),
                AppSettings = new ObservableCollection<AppSettingDO>(),
                AppEntities = new ObservableCollection<AppEntityDO>(),
                Assets = new ObservableCollection<AssetDO>()
            }, true);

            // The cast throws unless the control comes back as a GeoLocatorControlDO, and its text
            // boxes must again be 1094 and 1095.
            var back = (GeoLocatorControlDO)((ContentPageDO)Assert.Single((await db.LoadOfflineBasicAppMetaData(109)).AppPages)).Page.PageLayouts[0].PageControls[0];
            Assert.Equal(1094, back.LatitudeTextboxControlDO.ID);
            Assert.Equal(1095, back.LongitudeTextboxControlDO.ID);
        }

        [Fact]
        public async Task FileDatabaseSavesAndLoadsTheAppMetadataAndItsPages()
        {
            var filedb = MiracleFileDatabase.GetInstance();
            var page = new PageDO { PageID = 1061, AppID = 106, PageTitle = "Inspection", Version = 2, PageLayouts = new List<PageLayoutDO> { new PageLayoutDO { ID = 1, PageControls = new List<ControlDO> { new LabelControlDO { ID = 2, Text = "Site" } } } } };
            var metaData = new AppMetaDataDO
            {
                AppID = 106,
                App = new AppInfoDO { AppID = 106, AppName = "Checks" },
                AppPages = new List<AppPageDO> { new ContentPageDO { AppID = 106, AppPageID = 1, Page = page } },
                AppEntities = new ObservableCollection<AppEntityDO> { new AppEntityDO { ID = 1, Name = "Site" } }
            };

            // The metadata and the page are saved separately; LoadApp then finds the page by its
            // PageID through FindPage.
            await filedb.SaveApp(metaData);
            await filedb.SavePage(page);

            var back = await filedb.LoadApp(106);
            Assert.Equal("Checks", back.App.AppName);
            Assert.Equal("Inspection", back.FindPage(1061).PageTitle);
            Assert.Equal("Site", Assert.Single(back.AppEntities).Name);
            Assert.True(filedb.PageExists(page));
            // The page loaded on its own keeps its label as a LabelControlDO with its text.
            var label = (LabelControlDO)(await filedb.LoadPage(106, 1061)).PageLayouts[0].PageControls[0];
            Assert.Equal("Site", label.Text);
            // App 107 was never saved, so LoadApp gives null.
            Assert.Null(await filedb.LoadApp(107));
        }
    }
}
