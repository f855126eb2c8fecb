/*
 * Stand-in for the client of the secure payments template web service
 * (Eltelix.AppFx.BBPay.TemplateProxy), which keeps the hosted payment pages' templates. That
 * service belongs to the billing service that cannot be had here, so the stand-in keeps nothing:
 * every change is declined and the template list is empty.
 */
using System;
using System.ComponentModel;
using System.Net;

namespace Eltelix.AppFx.BBPay.TemplateProxy
{
    public class EltelixSecurePaymentTemplates : Component
    {
        public const string DeclinedMessage = "Declined: no payment template service is available.";

        public string Url { get; set; }
        public ICredentials Credentials { get; set; }

        public CreateTemplateReply CreateTemplate(CreateTemplateRequest CreateTemplateRequest)
        {
            return Decline(new CreateTemplateReply(), CreateTemplateRequest);
        }

        public DeleteTemplateReply DeleteTemplate(DeleteTemplateRequest DeleteTemplateRequest)
        {
            return Decline(new DeleteTemplateReply(), DeleteTemplateRequest);
        }

        public UpdateTemplateReply UpdateTemplate(UpdateTemplateRequest UpdateTemplateRequest)
        {
            return Decline(new UpdateTemplateReply(), UpdateTemplateRequest);
        }

        public PublishTemplateReply PublishTemplate(PublishTemplateRequest PublishTemplateRequest)
        {
            return Decline(new PublishTemplateReply(), PublishTemplateRequest);
        }

        public GetTemplateInformationListReply GetTemplateInformationList(GetTemplateInformationListRequest GetTemplateInformationListRequest)
        {
            GetTemplateInformationListReply reply = Decline(new GetTemplateInformationListReply(), GetTemplateInformationListRequest);
            reply.InformationList = new TemplateInformation[0];
            return reply;
        }

        private static T Decline<T>(T reply, ServiceRequest request) where T : Reply
        {
            if (request == null)
                throw new ArgumentNullException("request");
            reply.Success = false;
            reply.Message = DeclinedMessage;
            return reply;
        }
    }

    public class ClientAppInfoHeader
    {
        public string ClientAppName { get; set; }
        public string TimeZone { get; set; }
        public string REDatabaseToUse { get; set; }
    }

    public class ServiceRequest
    {
        public ClientAppInfoHeader ClientAppInfo { get; set; }
    }

    public class Reply
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }

    public class TemplateImage
    {
        public string Url { get; set; }
        public byte[] Data { get; set; }
    }

    public class TemplateInformation
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string PreviewUrl { get; set; }
    }

    // The content fields that a new or changed template carries.
    public class TemplateContentRequest : ServiceRequest
    {
        public Guid Id { get; set; }
        public string Html { get; set; }
        public string Css { get; set; }
        public TemplateImage[] Images { get; set; }
        public int Version { get; set; }
    }

    public class CreateTemplateRequest : TemplateContentRequest
    {
        public string Name { get; set; }
    }

    public class CreateTemplateReply : Reply
    {
    }

    public class UpdateTemplateRequest : TemplateContentRequest
    {
    }

    public class UpdateTemplateReply : Reply
    {
    }

    public class PublishTemplateRequest : ServiceRequest
    {
        public Guid Id { get; set; }
    }

    public class PublishTemplateReply : Reply
    {
    }

    public class DeleteTemplateRequest : ServiceRequest
    {
        public Guid Id { get; set; }
    }

    public class DeleteTemplateReply : Reply
    {
    }

    public class GetTemplateInformationListRequest : ServiceRequest
    {
    }

    public class GetTemplateInformationListReply : Reply
    {
        public TemplateInformation[] InformationList { get; set; }
    }
}
