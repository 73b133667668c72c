/*
 * Applies a status message for one delivery complaint inside a single transaction. When none is
 * stored for the receiver and number, it creates the complaint with its positions; otherwise it
 * updates the stored one in place. Incoming statuses are mapped to header and position statuses,
 * and updates are checked against the stored document: the date and supplier article codes must
 * match, and final statuses may not change. Any check or mapping failure throws, so SaveOrUpdate
 * is never reached.
 */
using System;
using System.Linq;

using CentralaService.DcDeliveryComplaints.Db;
using CentralaService.DcDeliveryComplaints.Entities;
using CentralaService.DcDeliveryComplaints.Statuses.Dto;
using CentralaService.DcDeliveryComplaints.Exceptions;

using CoreService.Utils.Contract.Exceptions;

using Midetia.Server.Database.Transactions;

using log4net;

using Spring.Transaction;

namespace CentralaService.DcDeliveryComplaints.Statuses.Services
{
    internal class InsertStatusesService : TransactionalService, IInsertStatusesService
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(InsertStatusesService));

        private readonly IDeliveryComplaintDao _dao;

        public InsertStatusesService(IDeliveryComplaintDao dao, IPlatformTransactionManager platformTransactionManager)
            : base(platformTransactionManager)
        {
            _dao = dao;
        }

        /// <summary>
        /// Virtual and marked [Transaction] so the transactional registration can wrap the call;
        /// the locked read, the changes and the save then run in one transaction.
        /// </summary>
        [Transaction]
        public virtual void InsertStatuses(InsertStatusesRequestDto complaintDto)
        {
            // Receiver is used as the store short name. The complaint is found by store and number
            // only; the date is checked later against the stored one.
            var complaint = _dao.GetWithLock(complaintDto.Receiver, complaintDto.ComplaintNumber);
            if (complaint == null)
            {
                complaint = CreateComplaint(complaintDto);
            }
            else
            {
                UpdateComplaint(complaint, complaintDto);
            }

            // Reached for both new and existing complaints; an update that changed nothing still
            // calls SaveOrUpdate.
            _dao.SaveOrUpdate(complaint);
        }

        private static DeliveryComplaint CreateComplaint(InsertStatusesRequestDto complaintDto)
        {
            Logger.DebugFormat("Inserting {0}", Describe(complaintDto));
            // Every position in the request becomes a new position, including repeated line
            // numbers. All timestamps use local DateTime.Now.
            return new DeliveryComplaint
                       {
                           StoreShortName = complaintDto.Receiver,
                           DocumentNumber = complaintDto.ComplaintNumber,
                           DocumentDate = complaintDto.DocumentDate,
                           Status = GetMarketHeaderStatus(complaintDto.ComplaintStatus),
                           ModificationTime = DateTime.Now,
                           Positions = complaintDto.Positions.Select(posDto => CreatePosition(complaintDto, posDto)).ToList()
                       };
        }

        private static void UpdateComplaint(DeliveryComplaint complaint, InsertStatusesRequestDto complaintDto)
        {
            Logger.DebugFormat("Updating {0}", Describe(complaintDto));

            UpdateComplaintHeader(complaint, complaintDto);
            // Positions missing from the request are left as stored, and none is ever removed.
            // Each request position is matched by line number, so a line number repeated in the
            // request first adds a position and then treats the repeat as an update of that new
            // one.
            foreach (var posDto in complaintDto.Positions)
            {
                // Throws if the stored complaint already holds two positions with this line
                // number.
                var pos = complaint.Positions.SingleOrDefault(x => x.PositionNumber == posDto.LineNumber);
                if (pos == null)
                {
                    complaint.Positions.Add(CreatePosition(complaintDto, posDto));
                }
                else
                {
                    UpdatePosition(complaintDto, pos, posDto);
                }
            }
        }

        private static void UpdateComplaintHeader(DeliveryComplaint complaint, InsertStatusesRequestDto complaintDto)
        {
            // The date check runs before the equal-status shortcut, so a mismatched date fails
            // even when the status is unchanged.
            ValidateDocumentDate(complaint, complaintDto);
            var statusNew = GetMarketHeaderStatus(complaintDto.ComplaintStatus);
            if (complaint.Status == statusNew)
            {
                // An unchanged header status leaves ModificationTime alone; the caller still goes
                // on to process the positions.
                return;
            }

            // Only Completed is final; other moves pass, including from InProgress back to New.
            ValidateCanChangeHeaderStatus(Describe(complaintDto), complaint.Status, statusNew);
            Logger.DebugFormat("Changing Market header status from {0} to {1}", (int)complaint.Status, (int)statusNew);

            complaint.Status = statusNew;
            complaint.ModificationTime = DateTime.Now;
        }

        private static DeliveryComplaintPosition CreatePosition(InsertStatusesRequestDto complaintDto,
                                                                InsertStatusesPositionDto posDto)
        {
            Logger.DebugFormat("Inserting {0}", Describe(complaintDto, posDto));

            return new DeliveryComplaintPosition
                       {
                           PositionNumber = posDto.LineNumber,
                           SupplierArticleCode = posDto.SupplierArticleCode,
                           Status = GetMarketPosStatus(posDto.ComplaintStatus, posDto.ComplaintDecision),
                           Info = posDto.ComplaintInfo,
                           ModificationTime = DateTime.Now
                       };
        }

        private static void UpdatePosition(InsertStatusesRequestDto complaintDto,
                                           DeliveryComplaintPosition pos,
                                           InsertStatusesPositionDto posDto)
        {
            Logger.DebugFormat("Updating {0}", Describe(complaintDto, posDto));

            ValidateSupplierArticleCode(complaintDto, pos, posDto);
            var statusNew = GetMarketPosStatus(posDto.ComplaintStatus, posDto.ComplaintDecision);
            // Null and empty Info count as the same, so sending null for a stored empty string, or
            // the reverse, is no change.
            if (pos.Status == statusNew && (pos.Info ?? "") == (posDto.ComplaintInfo ?? ""))
            {
                return;
            }

            // The transition check runs only when the status differs, so Info on an Accepted or
            // Declined position can still change. For example, sending Finished with Yes again
            // plus new text updates an Accepted position.
            if (pos.Status != statusNew)
            {
                ValidateCanChangePosStatus(Describe(complaintDto, posDto), pos.Status, statusNew);
            }
            // This is also logged when only Info changes, with both numbers equal.
            Logger.DebugFormat("Changing Market position status from {0} to {1}", (int)pos.Status, (int)statusNew);

            pos.Status = statusNew;
            pos.Info = posDto.ComplaintInfo;
            pos.ModificationTime = DateTime.Now;
        }

        private static void ValidateDocumentDate(DeliveryComplaint complaint, InsertStatusesRequestDto complaintDto)
        {
            if (complaint.DocumentDate != complaintDto.DocumentDate)
            {
                // The error message arguments are the description, the requested date, then the
                // stored date.
                throw new HttpRuntimeException(
                        DcDeliveryComplaintsErrors.InconsistentDocumentDate,
                        Describe(complaintDto),
                        complaintDto.DocumentDate,
                        complaint.DocumentDate);
            }
        }

        private static void ValidateSupplierArticleCode(InsertStatusesRequestDto complaintDto,
                                                        DeliveryComplaintPosition pos,
                                                        InsertStatusesPositionDto posDto)
        {
            if (pos.SupplierArticleCode != posDto.SupplierArticleCode)
            {
                throw new HttpRuntimeException(
                        DcDeliveryComplaintsErrors.InconsistentSupplierArticleCode,
                        Describe(complaintDto, posDto),
                        posDto.SupplierArticleCode,
                        pos.SupplierArticleCode);
            }
        }

        private static void ValidateCanChangeHeaderStatus(string description, DeliveryComplaintHeaderStatus oldStatus, DeliveryComplaintHeaderStatus newStatus)
        {
            // A change from Completed to Completed never gets here, because UpdateComplaintHeader
            // returns early on equal statuses.
            if (oldStatus == DeliveryComplaintHeaderStatus.Completed)
            {
                throw new HttpRuntimeException(DcDeliveryComplaintsErrors.IncorrectHeaderStatusChange, (int)oldStatus, oldStatus, description, newStatus);
            }
        }

        private static void ValidateCanChangePosStatus(string description, DeliveryComplaintPosStatus oldStatus, DeliveryComplaintPosStatus newStatus)
        {
            // Accepted and Declined are final for a position; New and InProgress may move to any
            // status.
            if (oldStatus == DeliveryComplaintPosStatus.Accepted || oldStatus == DeliveryComplaintPosStatus.Declined)
            {
                throw new HttpRuntimeException(DcDeliveryComplaintsErrors.IncorrectPosStatusChange, (int)oldStatus, oldStatus, description, newStatus);
            }
        }

        /// <summary>
        /// Maps the incoming status to a header status, and the four intermediate statuses all
        /// become InProgress. An unlisted value throws a plain Exception, not an
        /// HttpRuntimeException.
        /// </summary>
        private static DeliveryComplaintHeaderStatus GetMarketHeaderStatus(ComplaintStatus complaintStatus)
        {
            switch (complaintStatus)
            {
                case ComplaintStatus.New:
                    return DeliveryComplaintHeaderStatus.New;

                case ComplaintStatus.Received:
                case ComplaintStatus.TransferredToDistributionCenter:
                case ComplaintStatus.ComplaintAccepted:
                case ComplaintStatus.Editing:
                    return DeliveryComplaintHeaderStatus.InProgress;

                case ComplaintStatus.Finished:
                    return DeliveryComplaintHeaderStatus.Completed;
            }

            throw new Exception(string.Format("Couldn't get Market header status for ComplaintStatus: {0}",
                                              complaintStatus));
        }

        /// <summary>
        /// Uses the same mapping as the header, except that Finished needs a decision: Yes gives
        /// Accepted, and No or NotReturned gives Declined.
        /// </summary>
        private static DeliveryComplaintPosStatus GetMarketPosStatus(ComplaintStatus complaintStatus, ComplaintDecision? complaintDecision)
        {
            switch (complaintStatus)
            {
                case ComplaintStatus.New:
                    return DeliveryComplaintPosStatus.New;

                case ComplaintStatus.Received:
                case ComplaintStatus.TransferredToDistributionCenter:
                case ComplaintStatus.ComplaintAccepted:
                case ComplaintStatus.Editing:
                    return DeliveryComplaintPosStatus.InProgress;

                case ComplaintStatus.Finished:
                    switch (complaintDecision)
                    {
                        case ComplaintDecision.Yes:
                            return DeliveryComplaintPosStatus.Accepted;
                        case ComplaintDecision.No:
                        case ComplaintDecision.NotReturned:
                            return DeliveryComplaintPosStatus.Declined;
                    }
                    // A Finished status with a null or unlisted decision breaks out and reaches
                    // the throw below. For example, Finished with no decision on any position
                    // fails the whole request.
                    break;
            }

            throw new Exception(
                    string.Format("Couldn't get Market position status for ComplaintStatus: {0}, ComplaintDecision: {1}",
                                  complaintStatus,
                                  complaintDecision));
        }

        private static string Describe(InsertStatusesRequestDto complaintDto)
        {
            return string.Format("Delivery complaint number {0} for store {1}",
                                 complaintDto.ComplaintNumber,
                                 complaintDto.Receiver);
        }

        /// <summary>
        /// Builds text such as "Delivery complaint number X for store Y position number N" for logs
        /// and error messages.
        /// </summary>
        private static string Describe(InsertStatusesRequestDto complaintDto, InsertStatusesPositionDto posDto)
        {
            return string.Format("{0} position number {1}",
                                 Describe(complaintDto),
                                 posDto.LineNumber);
        }
    }
}
