/*
 * Wraps a unit of work's generic repository with create, update, delete, find and list operations
 * for one entity type, and turns each outcome into a Response object. Each write follows the same
 * path: build a Serilog logger enriched with application, user, serialized input, action label and
 * module name; optionally run the duplicate check in CheckPropValidate; stage the change on the
 * repository; call SaveAsync once; and map the entity to the result model with AutoMap. The
 * injected unit of work is the only shared state, so every staged change and its save go through
 * that one instance. Business failures come back as BadRequest or NotFound errors and caught
 * exceptions as ServerError, while CheckPropValidate, the typed FindAsync and the list-returning
 * GetAllAsync overloads log and rethrow instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Common.Extensions;
using GALREVAN.Framework.Constants.Constants;
using GALREVAN.Framework.DB.Repositories;
using Serilog;

namespace GALREVAN.Framework.DB
{
    /// <summary>
    /// TDbModel is the stored entity, TResultModel is what callers receive after AutoMap, and
    /// TQueryModel carries paging options for GetPageAsync. Every method is virtual, so a subclass
    /// can replace a single operation while the rest stay as they are.
    /// </summary>
    public class DbHandler<TDbModel, TResultModel, TQueryModel>
        where TDbModel : class where TResultModel : class where TQueryModel : PaginationRequest
    {
        #region Properties

        /// <summary>
        /// Every repository lookup and every SaveAsync call goes through this instance, so changes
        /// staged by one method are saved in the same unit of work.
        /// </summary>
        private readonly ILegacyUnitOfWork _unitOfWork;

        #endregion Properties

        #region Constructors

        // tuong tac voi database thong qua repo pattern
        public DbHandler(ILegacyUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        #endregion
        
        #region CheckPropValidate

        /// <summary>
        /// Returns true when another row already holds the same values as the request in every
        /// named property, which the create and update methods treat as a duplicate. Example with
        /// propValidate ["Code", "Name"] and isUpdate true: the query keeps rows whose Id differs
        /// from the request's Id, whose Code equals request.Code and whose Name equals
        /// request.Name, so only a row matching both values counts. appId and actorId are accepted
        /// but not read here.
        /// </summary>
        public virtual async Task<bool> CheckPropValidate(TDbModel request, bool isUpdate, Guid? appId = null,
            Guid? actorId = null, params string[] propValidate)
        {
            try
            {
                // With no property names there is nothing to compare, so the check reports no
                // duplicate instead of matching every row in the table.
                if (propValidate.Length == 0) return false;

                // The query starts from the whole table; each Where below narrows it, and nothing
                // runs against the database until AnyAsync.
                var result = _unitOfWork.GetRepository<TDbModel>().GetAll();
                // On update the record being saved already exists, so its own row is excluded by
                // Id; without this it would always collide with itself.
                if (isUpdate)
                {
                    var propValue = request.GetPropValue("Id");
                    result = result.Where("Id", propValue, ExpressionOption.NotEqual);
                }

                // Filters are chained, so the conditions are combined with AND: a row counts only
                // if it matches the request in every listed property.
                foreach (var propName in propValidate)
                {
                    var propValue = request.GetPropValue(propName);
                    result = result.Where(propName, propValue);
                }

                // AnyAsync asks the database only whether a match exists instead of loading rows.
                return await result.AnyAsync();
            }
            catch (Exception e)
            {
                // Any failure, such as a property name the type lacks, is logged and rethrown, so
                // the caller reports it and does not save.
                Log.Error(e, "");
                throw;
            }
        }

        #endregion

        #region CreateAsync

        /// <summary>
        /// Passes null for both appId and actorId, so the log falls back to the root application
        /// and administrator ids.
        /// </summary>
        public virtual async Task<Response> CreateAsync(TDbModel request, params string[] propValidate)
        {
            return await CreateAsync(request, null, null, propValidate);
        }

        /// <summary>
        /// Order matters: the duplicate check runs before Add, so a rejected request never reaches
        /// the repository. The response wraps the mapped entity after saving, so any values set on
        /// the entity during the save are included.
        /// </summary>
        public virtual async Task<Response> CreateAsync(TDbModel request, Guid? appId = null, Guid? actorId = null, params string[] propValidate)
        {
            // When the entity type has no module name, failures are written at Debug instead of
            // Error; successes are logged at Information either way.
            var isNotLog = Constants.NameConstants.GetModuleName(typeof(TDbModel).FullName) == null;
            
            // ForContext returns a new logger each time, so these properties are attached to every
            // later event; Action and Module also fill the placeholders in the message templates
            // below. Missing appId or actorId fall back to the root application and administrator
            // ids.
            var logBuilder = Log.ForContext("ApplicationId", appId ?? AppConstants.RootAppId)
                                .ForContext("UserId", actorId ?? UserConstants.AdministratorId)
                                .ForContext("Debug", JsonConvert.SerializeObject(request))
                                .ForContext("Action", "Tạo mới")
                                .ForContext("Module", Constants.NameConstants.GetModuleName(typeof(TDbModel).FullName));
            
            try
            {
                // propValidate is normally an empty array rather than null; this only guards a
                // caller that passes null explicitly.
                if (propValidate != null)
                    if (await CheckPropValidate(request, false, appId, actorId, propValidate))
                    {
                        // The message lists the checked properties as converted by GetPropName, so
                        // the caller can see which fields clashed.
                        logBuilder = logBuilder.ForContext("Error", $"Trùng thông tin. Vui lòng kiểm tra lại thông tin: {string.Join(", ", propValidate.ToList().GetPropName())}");
                        if (!isNotLog)
                        {
                            logBuilder.Error("{Action} {Module} thất bại!");
                        }
                        else
                        {
                            logBuilder.Debug("{Action} {Module} thất bại!");
                        }
                        return new ResponseError(Code.BadRequest, $"Trùng thông tin. Vui lòng kiểm tra lại thông tin: {string.Join(", ", propValidate.ToList().GetPropName())}");
                    }

                // Add only stages the entity; nothing reaches the database until SaveAsync below.
                _unitOfWork.GetRepository<TDbModel>().Add(request);
                // When SaveAsync returns zero or less, the code below treats the save as failed
                // and returns BadRequest instead of the new object.
                if (await _unitOfWork.SaveAsync() > 0)
                {
                    logBuilder.Information("{Action} {Module} thành công!");
                    return new ResponseObject<TResultModel>(request.AutoMap<TDbModel, TResultModel>());
                }
                
                // Reassigning logBuilder keeps the Error property on the logger that writes the
                // failure entry.
                logBuilder = logBuilder.ForContext("Error", "Câu lệnh sql không thể thực thi");
                if (!isNotLog)
                {
                    logBuilder.Error("{Action} {Module} thất bại!");
                }
                else
                {
                    logBuilder.Debug("{Action} {Module} thất bại!");
                }
                return new ResponseError(Code.BadRequest, "Câu lệnh sql không thể thực thi");
            }
            catch (Exception e)
            {
                // A caught exception becomes a ServerError response instead of propagating, so
                // callers of this method see failures only through the Response.
                logBuilder = logBuilder.ForContext("Error", $"Có lỗi trong quá trình xử lý: {e.Message}");
                if (!isNotLog)
                {
                    logBuilder.Error("{Action} {Module} thất bại!");
                }
                else
                {
                    logBuilder.Debug("{Action} {Module} thất bại!");
                }
                return new ResponseError(Code.ServerError, $"Có lỗi trong quá trình xử lý: {e.Message}");
            }
        }

        #endregion

        #region UpdateAsync

        /// <summary>
        /// Passes null for both appId and actorId, so the defaults apply in the log.
        /// </summary>
        public virtual async Task<Response> UpdateAsync(Guid id, TDbModel request, params string[] propValidate)
        {
            return await UpdateAsync(id, request, null, null, propValidate);
        }

        /// <summary>
        /// Runs the duplicate check first, then confirms that id exists, then stages the update.
        /// The request object is written as a whole through Update, and id is used only for the
        /// existence check and the response; the entity's own Id decides which row changes.
        /// </summary>
        public virtual async Task<Response> UpdateAsync(Guid id, TDbModel request, Guid? appId = null, Guid? actorId = null, params string[] propValidate)
        {
            var isNotLog = Constants.NameConstants.GetModuleName(typeof(TDbModel).FullName) == null;
            
            var logBuilder = Log.ForContext("ApplicationId", appId ?? AppConstants.RootAppId)
                                .ForContext("UserId", actorId ?? UserConstants.AdministratorId)
                                .ForContext("Debug", JsonConvert.SerializeObject(request))
                                .ForContext("Action", "Cập nhật")
                                .ForContext("Module", Constants.NameConstants.GetModuleName(typeof(TDbModel).FullName));
            
            try
            {
                // Passes isUpdate true so CheckPropValidate skips the row with the request's own
                // Id.
                if (propValidate != null)
                    if (await CheckPropValidate(request, true, appId, actorId, propValidate))
                    {
                        logBuilder = logBuilder.ForContext("Error", $"Trùng thông tin. Vui lòng kiểm tra lại thông tin: {string.Join(", ", propValidate.ToList().GetPropName())}");
                        if (!isNotLog)
                        {
                            logBuilder.Error("{Action} {Module} thất bại!");
                        }
                        else
                        {
                            logBuilder.Debug("{Action} {Module} thất bại!");
                        }
                        return new ResponseError(Code.BadRequest, $"Trùng thông tin. Vui lòng kiểm tra lại thông tin: {string.Join(", ", propValidate.ToList().GetPropName())}");
                    }
                
                // A missing id returns BadRequest here, while the predicate overload returns
                // NotFound for the same case.
                if (!await _unitOfWork.GetRepository<TDbModel>().AnyAsync(id))
                {
                    logBuilder = logBuilder.ForContext("Error", "Id không tồn tại");
                    if (!isNotLog)
                    {
                        logBuilder.Error("{Action} {Module} thất bại!");
                    }
                    else
                    {
                        logBuilder.Debug("{Action} {Module} thất bại!");
                    }
                    return new ResponseError(Code.BadRequest, "Id không tồn tại");
                }

                // Update stages the entity as given, so properties left at their defaults in the
                // request are saved as those defaults.
                _unitOfWork.GetRepository<TDbModel>().Update(request);
                if (await _unitOfWork.SaveAsync() > 0)
                {
                    logBuilder.Information("{Action} {Module} thành công!");
                    return new ResponseUpdate(id);
                }
                
                logBuilder = logBuilder.ForContext("Error", "Câu lệnh sql không thể thực thi");
                if (!isNotLog)
                {
                    logBuilder.Error("{Action} {Module} thất bại!");
                }
                else
                {
                    logBuilder.Debug("{Action} {Module} thất bại!");
                }
                return new ResponseError(Code.BadRequest, "Câu lệnh sql không thể thực thi");
            }
            catch (Exception e)
            {
                logBuilder = logBuilder.ForContext("Error", $"Có lỗi trong quá trình xử lý: {e.Message}");
                if (!isNotLog)
                {
                    logBuilder.Error("{Action} {Module} thất bại!");
                }
                else
                {
                    logBuilder.Debug("{Action} {Module} thất bại!");
                }
                // Unlike the other handlers, this message also carries the inner exception's
                // message when there is one, which often holds the database error text behind a
                // failed save.
                return new ResponseError(Code.ServerError, $"Error: {e.Message} {e.InnerException?.Message}");
            }
        }

        /// <summary>
        /// Unlike the id overload, this checks that some row matches the predicate first and only
        /// then runs the duplicate check. The predicate only decides whether the update proceeds;
        /// the row that changes is set by the request entity itself.
        /// </summary>
        public virtual async Task<Response> UpdateAsync(Expression<Func<TDbModel, bool>> predicate, TDbModel request, Guid? appId = null, Guid? actorId = null, params string[] propValidate)
        {
            var isNotLog = Constants.NameConstants.GetModuleName(typeof(TDbModel).FullName) == null;
            
            var logBuilder = Log.ForContext("ApplicationId", appId ?? AppConstants.RootAppId)
                                .ForContext("UserId", actorId ?? UserConstants.AdministratorId)
                                .ForContext("Debug", JsonConvert.SerializeObject(request))
                                .ForContext("Action", "Cập nhật")
                                .ForContext("Module", Constants.NameConstants.GetModuleName(typeof(TDbModel).FullName));
            
            try
            {
                // No match ends the call with NotFound before any duplicate query is run.
                if (!await _unitOfWork.GetRepository<TDbModel>().AnyAsync(predicate))
                {
                    logBuilder = logBuilder.ForContext("Error", "Không tìm được dữ liệu");
                    if (!isNotLog)
                    {
                        logBuilder.Error("{Action} {Module} thất bại!");
                    }
                    else
                    {
                        logBuilder.Debug("{Action} {Module} thất bại!");
                    }
                    return new ResponseError(Code.NotFound, "Không tìm được dữ liệu");
                }
                
                // Passes isUpdate true, so the request's own Id is excluded from the duplicate
                // search.
                if (propValidate != null)
                    if (await CheckPropValidate(request, true, appId, actorId, propValidate))
                    {
                        logBuilder = logBuilder.ForContext("Error", $"Trùng thông tin. Vui lòng kiểm tra lại thông tin: {string.Join(", ", propValidate.ToList().GetPropName())}");
                        if (!isNotLog)
                        {
                            logBuilder.Error("{Action} {Module} thất bại!");
                        }
                        else
                        {
                            logBuilder.Debug("{Action} {Module} thất bại!");
                        }
                        return new ResponseError(Code.BadRequest, $"Trùng thông tin. Vui lòng kiểm tra lại thông tin: {string.Join(", ", propValidate.ToList().GetPropName())}");
                    }

                // Update stages the request entity as given; the predicate is not applied to the
                // write.
                _unitOfWork.GetRepository<TDbModel>().Update(request);
                
                if (await _unitOfWork.SaveAsync() > 0)
                {
                    logBuilder.Information("{Action} {Module} thành công!");
                    // No single id is known for a predicate match, so the response carries
                    // Guid.Empty.
                    return new ResponseUpdate(Guid.Empty);
                }
                
                logBuilder = logBuilder.ForContext("Error", "Câu lệnh sql không thể thực thi");
                if (!isNotLog)
                {
                    logBuilder.Error("{Action} {Module} thất bại!");
                }
                else
                {
                    logBuilder.Debug("{Action} {Module} thất bại!");
                }
                return new ResponseError(Code.BadRequest, "Câu lệnh sql không thể thực thi");
            }
            catch (Exception e)
            {
                logBuilder = logBuilder.ForContext("Error", $"Có lỗi trong quá trình xử lý: {e.Message}");
                if (!isNotLog)
                {
                    logBuilder.Error("{Action} {Module} thất bại!");
                }
                else
                {
                    logBuilder.Debug("{Action} {Module} thất bại!");
                }
                return new ResponseError(Code.ServerError, $"Có lỗi trong quá trình xử lý: {e.Message}");
            }
        }
        #endregion

        #region DeleteAsync

        /// <summary>
        /// Loads the entity before deleting it, both to report a missing id and to read its Name
        /// for the response. Only the id is serialized into the Debug property, since there is no
        /// request body.
        /// </summary>
        public virtual async Task<Response> DeleteAsync(Guid id, Guid? appId = null, Guid? actorId = null)
        {
            var isNotLog = Constants.NameConstants.GetModuleName(typeof(TDbModel).FullName) == null;
            
            var logBuilder = Log.ForContext("ApplicationId", appId ?? AppConstants.RootAppId)
                                .ForContext("UserId", actorId ?? UserConstants.AdministratorId)
                                .ForContext("Debug", JsonConvert.SerializeObject(id))
                                .ForContext("Action", "Xóa")
                                .ForContext("Module", Constants.NameConstants.GetModuleName(typeof(TDbModel).FullName));
            
            try
            {
                // A null result means no row has this key, which returns BadRequest without
                // touching the repository.
                var dbModel = await _unitOfWork.GetRepository<TDbModel>().FindAsync(id);
                if (dbModel == null)
                {
                    logBuilder = logBuilder.ForContext("Error", "Id không tồn tại");
                    if (!isNotLog)
                    {
                        logBuilder.Error("{Action} {Module} thất bại!");
                    }
                    else
                    {
                        logBuilder.Debug("{Action} {Module} thất bại!");
                    }
                    return new ResponseError(Code.BadRequest, "Id không tồn tại");
                }

                // Reading Name is best effort: if GetPropValue or ToString throws, for example
                // because the type has no Name or its value is null, the exception is swallowed
                // and the response carries an empty name.
                var name = "";
                try
                {
                    name = dbModel.GetPropValue("Name").ToString();
                }
                catch (Exception)
                {
                }
                // Delete stages removal of the loaded instance; SaveAsync performs it.
                _unitOfWork.GetRepository<TDbModel>().Delete(dbModel);
                if (await _unitOfWork.SaveAsync() > 0)
                {
                    logBuilder.Information("{Action} {Module} thành công!");
                    return new ResponseDelete(id, name: name);
                }
                
                logBuilder = logBuilder.ForContext("Error", "Câu lệnh sql không thể thực thi");
                if (!isNotLog)
                {
                    logBuilder.Error("{Action} {Module} thất bại!");
                }
                else
                {
                    logBuilder.Debug("{Action} {Module} thất bại!");
                }
                return new ResponseError(Code.BadRequest, "Câu lệnh sql không thể thực thi");
            }
            catch (Exception e)
            {
                logBuilder = logBuilder.ForContext("Error", $"Có lỗi trong quá trình xử lý: {e.Message}");
                if (!isNotLog)
                {
                    logBuilder.Error("{Action} {Module} thất bại!");
                }
                else
                {
                    logBuilder.Debug("{Action} {Module} thất bại!");
                }
                return new ResponseError(Code.ServerError, $"Có lỗi trong quá trình xử lý: {e.Message}");
            }
        }

        /// <summary>
        /// Deletes every listed id in one save. idName names the key property to filter on, so
        /// types whose key is not called Id can still be used. Example with listId [a, b, c] where
        /// only a and c exist: two rows load, result gets success entries for a and c and an error
        /// entry for b, and both loaded rows are removed in one save.
        /// </summary>
        public virtual async Task<Response> DeleteRangeAsync(IList<Guid> listId, string idName, Guid? appId = null, Guid? actorId = null)
        {
            var isNotLog = Constants.NameConstants.GetModuleName(typeof(TDbModel).FullName) == null;
            
            var logBuilder = Log.ForContext("ApplicationId", appId ?? AppConstants.RootAppId)
                                .ForContext("UserId", actorId ?? UserConstants.AdministratorId)
                                .ForContext("Debug", JsonConvert.SerializeObject(listId))
                                .ForContext("Action", "Xóa nhiều")
                                .ForContext("Module", Constants.NameConstants.GetModuleName(typeof(TDbModel).FullName));
            
            try
            {
                var result = new List<ResponseDelete>();
                // WhereContains filters the idName property against the list, so all matching rows
                // load in a single query instead of one per id.
                var listDbModel = await _unitOfWork.GetRepository<TDbModel>().GetAll()
                    .WhereContains(idName, listId).ToListAsync();
                // The call fails only when none of the ids exist; if some are found, those are
                // deleted and the missing ones are recorded in the per-id results.
                if (listDbModel.Count == 0)
                {
                    logBuilder = logBuilder.ForContext("Error", "Danh sách Id không tồn tại");
                    if (!isNotLog)
                    {
                        logBuilder.Error("{Action} {Module} thất bại!");
                    }
                    else
                    {
                        logBuilder.Debug("{Action} {Module} thất bại!");
                    }
                    return new ResponseError(Code.BadRequest, "Danh sách Id không tồn tại");
                }
                
                // Each requested id is matched in memory against the rows already loaded, so this
                // loop issues no further database queries.
                foreach (var id in listId)
                {
                    // The same Where helper works on the in-memory list through AsQueryable,
                    // filtering by the property named in idName.
                    var dbModel = listDbModel.AsQueryable().Where(idName, id).FirstOrDefault();
                    if (dbModel != null)
                    {
                        var name = "";
                        try
                        {
                            name = dbModel.GetPropValue("Name").ToString();
                        }
                        catch (Exception)
                        {
                        }
                        result.Add(new ResponseDelete(id, name: name));
                    }
                    else
                    {
                        // A missing id gets an error entry with an empty name; these entries go
                        // only into the success log below.
                        result.Add(new ResponseDelete(Code.BadRequest, "Id không tồn tại", id, ""));
                    }
                }
                
                // All loaded rows are staged together, so one SaveAsync deletes them all.
                _unitOfWork.GetRepository<TDbModel>().DeleteRange(listDbModel);
                if (await _unitOfWork.SaveAsync() > 0)
                {
                    // The per-id results are attached as a Debug property only on this success
                    // event; logBuilder itself is not reassigned.
                    logBuilder.ForContext("Debug", JsonConvert.SerializeObject(result))
                        .Information("{Action} {Module} thành công!");
                    // The response is built from listId, so every requested id appears in it,
                    // including ids that had no row.
                    return new ResponseDeleteMulti(listId.Select(x => new ResponseDeleteModel(x)).ToList());
                }
                
                logBuilder = logBuilder.ForContext("Error", "Câu lệnh sql không thể thực thi");
                if (!isNotLog)
                {
                    logBuilder.Error("{Action} {Module} thất bại!");
                }
                else
                {
                    logBuilder.Debug("{Action} {Module} thất bại!");
                }
                return new ResponseError(Code.BadRequest, "Câu lệnh sql không thể thực thi");
            }
            catch (Exception e)
            {
                logBuilder = logBuilder.ForContext("Error", $"Có lỗi trong quá trình xử lý: {e.Message}");
                if (!isNotLog)
                {
                    logBuilder.Error("{Action} {Module} thất bại!");
                }
                else
                {
                    logBuilder.Debug("{Action} {Module} thất bại!");
                }
                return new ResponseError(Code.ServerError, $"Có lỗi trong quá trình xử lý: {e.Message}");
            }
        }
        #endregion

        #region FindAsync
        /// <summary>
        /// Returns the mapped model itself instead of a Response. A missing id raises
        /// NullReferenceException, which the catch below logs and rethrows, so callers must handle
        /// the exception. appId is not read.
        /// </summary>
        public virtual async Task<TResultModel> FindAsync(Guid id, Guid? appId = null)
        {
            try
            {
                var data = await _unitOfWork.GetRepository<TDbModel>().FindAsync(id);

                // Throwing here sends the not-found case through the same log-and-rethrow path as
                // database errors.
                if (data == null)
                    throw new NullReferenceException($"{id} not found");

                var result = data.AutoMap<TDbModel, TResultModel>();

                return result;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Same lookup as above, but a missing id becomes a BadRequest response and other
        /// exceptions become ServerError, so nothing is thrown to the caller.
        /// </summary>
        public virtual async Task<Response> FindAsync(Guid id, Guid? appId = null, Guid? actorId = null)
        {
            try
            {
                var data = await _unitOfWork.GetRepository<TDbModel>().FindAsync(id);
                if (data == null)
                {
                    Log.Error($"{id} not found");
                    return new ResponseError(Code.BadRequest, "IdNotFound");
                }

                var result = data.AutoMap<TDbModel, TResultModel>();

                return new ResponseObject<TResultModel>(result);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return new ResponseError(Code.ServerError, $"Có lỗi trong quá trình xử lý: {e.Message}");
            }
        }

        /// <summary>
        /// The repository returns the entity matching the predicate, and null becomes a BadRequest
        /// response. Unlike the writes, nothing is logged for a miss here.
        /// </summary>
        public virtual async Task<Response> FindAsync(Expression<Func<TDbModel, bool>> predicate)
        {
            try
            {
                var data = await _unitOfWork.GetRepository<TDbModel>().FindAsync(predicate);
                if (data == null)
                {
                    return new ResponseError(Code.BadRequest, "ObjectNotFound");
                }

                var result = data.AutoMap<TDbModel, TResultModel>();

                return new ResponseObject<TResultModel>(result);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return new ResponseError(Code.ServerError, $"Có lỗi trong quá trình xử lý: {e.Message}");
            }
        }
        #endregion

        #region GetPageAsync

        /// <summary>
        /// Passes both the filter and the paging request to the repository, then maps the returned
        /// page to the result model for ResponsePagination. A null page becomes NotFound.
        /// </summary>
        public virtual async Task<Response> GetPageAsync(Expression<Func<TDbModel, bool>> predicate, TQueryModel query, Guid? appId = null, Guid? actorId = null)
        {
            try
            {
                // Filtering, sorting and paging are left to the repository, so this handler never
                // loads rows outside the requested page.
                var data = await _unitOfWork.GetRepository<TDbModel>().GetPageAsync(predicate, query);
                if (data == null)
                {
                    return new ResponseError(Code.NotFound, "DataCouldNotFound");
                }
                
                return new ResponsePagination<TResultModel>(data.AutoMap<TDbModel, TResultModel>());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return new ResponseError(Code.ServerError, $"Có lỗi trong quá trình xử lý: {e.Message}");
            }
        }
        
        #endregion

        #region GetAllAsync

        /// <summary>
        /// Returns the stored entities unmapped and loads the whole table into memory, unlike the
        /// other list methods, which return TResultModel.
        /// </summary>
        public virtual async Task<List<TDbModel>> GetAllAsync()
        {
            try
            {
                var result = await _unitOfWork.GetRepository<TDbModel>().GetAll().ToListAsync();
                return result;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Returns the mapped list directly and rethrows failures; sort is passed to GetListAsync
        /// unchanged.
        /// </summary>
        public virtual async Task<IList<TResultModel>> GetAllAsync(Expression<Func<TDbModel, bool>> predicate, string sort)
        {
            try
            {
                return (await _unitOfWork.GetRepository<TDbModel>().GetListAsync(predicate: predicate, sort)).AutoMap<TDbModel, TResultModel>();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        
        /// <summary>
        /// Wraps the same repository call in a Response: a null list becomes NotFound and
        /// exceptions become ServerError. An empty list is returned as a successful empty
        /// ResponseList.
        /// </summary>
        public virtual async Task<Response> GetAllAsync(Expression<Func<TDbModel, bool>> predicate, string sort = "", Guid? appId = null, Guid? actorId = null)
        {
            try
            {
                var result = await _unitOfWork.GetRepository<TDbModel>().GetListAsync(predicate: predicate, sort);

                if (result == null)
                {
                    return new ResponseError(Code.NotFound, "Không tìm thấy dữ liệu");
                }

                return new ResponseList<TResultModel>(result.AutoMap<TDbModel, TResultModel>().ToList());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return new ResponseError(Code.ServerError, $"Có lỗi trong quá trình xử lý: {e.Message}");
            }
        }

        /// <summary>
        /// Loads the whole table synchronously; ToList blocks the calling thread until the query
        /// finishes.
        /// </summary>
        public Response GetAll(Guid? appId = null, Guid? actorId = null)
        {
            try
            {
                // AsNoTracking loads the rows without change tracking, since they are only mapped
                // and returned, never saved.
                var result = _unitOfWork.GetRepository<TDbModel>().GetAll().AsNoTracking();

                if (result != null)
                {
                    return new ResponseList<TResultModel>(result.ToList().AutoMap<TDbModel, TResultModel>().ToList());
                }

                return new ResponseError(Code.NotFound, "Không tìm thấy dữ liệu");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return new ResponseError(Code.ServerError, $"Có lỗi trong quá trình xử lý: {e.Message}");
            }
        }
        #endregion

    }
}
