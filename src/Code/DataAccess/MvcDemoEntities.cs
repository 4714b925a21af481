/*
 * An Entity Framework object context over the MvcDemoModel, with two entity sets, contact reasons
 * and messages, linked by one relationship in which a message may point to a single contact reason
 * through a nullable id. Entity setters report each change through the EntityObject base so the
 * context can track edits, and navigation properties read and write through the relationship
 * manager. Message also carries form logic: it builds the contact-reason dropdown from
 * CacheManager and saves itself through a fresh context, but only when its contact reason id is 1.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Web.Mvc;
using HelloWorld.Code.Util;

namespace HelloWorld.Code.DataAccess
{
    /// <summary>
    /// Each entity set is created on first access and then reused for as long as this context
    /// instance lives.
    /// </summary>
    public class MvcDemoEntities : ObjectContext
    {
        /// <summary>
        /// Resolves the connection from the configuration entry "MvcDemoEntities". Lazy loading
        /// lets navigation properties such as Message.ContactReason fetch related rows on first
        /// read while the context is still open.
        /// </summary>
        public MvcDemoEntities()
            : base("name=MvcDemoEntities", "MvcDemoEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Takes a full connection string instead of a configuration name; the container name stays
        /// the same, so the entity set names below still resolve.
        /// </summary>
        public MvcDemoEntities(string connectionString)
            : base(connectionString, "MvcDemoEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Wraps an already-built EntityConnection instead of opening one from a name or string.
        /// </summary>
        public MvcDemoEntities(EntityConnection connection)
            : base(connection, "MvcDemoEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        #region ObjectSet Properties
        /// <summary>
        /// Null until ContactReasons is first read.
        /// </summary>
        private ObjectSet<ContactReason> _ContactReasons;
        public ObjectSet<ContactReason> ContactReasons
        {
            get
            {
                // The check makes creation happen once per context, so every later read returns
                // the same set.
                if ((this._ContactReasons == null))
                {
                    this._ContactReasons = base.CreateObjectSet<ContactReason>("ContactReasons");
                }
                return this._ContactReasons;
            }
        }

        private ObjectSet<Message> _Messages;
        public ObjectSet<Message> Messages
        {
            get
            {
                if ((this._Messages == null))
                {
                    this._Messages = base.CreateObjectSet<Message>("Messages");
                }
                return this._Messages;
            }
        }
        #endregion

        #region AddTo Methods

        /// <summary>
        /// Queues the entity for insert under the "ContactReasons" set; no row is written until
        /// SaveChanges is called on this context.
        /// </summary>
        public void AddToContactReasons(ContactReason contactReason)
        {
            base.AddObject("ContactReasons", contactReason);
        }
        public void AddToMessages(Message message)
        {
            base.AddObject("Messages", message);
        }
        #endregion
    }

    [EdmEntityTypeAttribute(NamespaceName = "MvcDemoModel", Name = "ContactReason")]
    [Serializable()]
    [DataContractAttribute(IsReference = true)]
    public partial class ContactReason : EntityObject
    {
        #region Factory Method
        /// <summary>
        /// Create a new ContactReason object.
        /// </summary>
        public static ContactReason CreateContactReason(global::System.Int32 contactReasonId, global::System.String contactReasonText)
        {
            // Sets only the key and the required text; the Messages collection starts empty.
            ContactReason contactReason = new ContactReason();
            contactReason.ContactReasonId = contactReasonId;
            contactReason.ContactReasonText = contactReasonText;
            return contactReason;
        }
        #endregion
        #region Primitive Properties
        private global::System.Int32 _ContactReasonId;
        [EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.Int32 ContactReasonId
        {
            get
            {
                return _ContactReasonId;
            }
            set
            {
                // The equality guard means assigning the current value raises no change events, so
                // the entity is not marked modified.
                if (_ContactReasonId != value)
                {
                    // Steps run in order: partial hook, change-pending report, store, change-done
                    // report, partial hook. A partial method with no implementation is dropped by
                    // the compiler, so the hooks cost nothing unless another part of the class
                    // defines them.
                    OnContactReasonIdChanging(value);
                    ReportPropertyChanging("ContactReasonId");
                    _ContactReasonId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ContactReasonId");
                    OnContactReasonIdChanged();
                }
            }
        }
        partial void OnContactReasonIdChanging(global::System.Int32 value);
        partial void OnContactReasonIdChanged();

        private global::System.String _ContactReasonText;
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.String ContactReasonText
        {
            get
            {
                return _ContactReasonText;
            }
            set
            {
                // Unlike the key setter, there is no equality guard, so every assignment reports a
                // change even when the text is the same.
                OnContactReasonTextChanging(value);
                ReportPropertyChanging("ContactReasonText");
                // Passing false marks the value as non-nullable, so assigning null throws instead
                // of storing it.
                _ContactReasonText = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ContactReasonText");
                OnContactReasonTextChanged();
            }
        }
        partial void OnContactReasonTextChanging(global::System.String value);
        partial void OnContactReasonTextChanged();
        #endregion

        #region Navigation Properties
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MvcDemoModel", "FK_Messages_ContactReasons", "Messages")]
        public EntityCollection<Message> Messages
        {
            get
            {
                // Returns the tracked collection of messages whose foreign key points at this
                // reason; with lazy loading on, it is filled from the database on first use while
                // attached to an open context.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Message>("MvcDemoModel.FK_Messages_ContactReasons", "Messages");
            }
            set
            {
                // A null assignment is ignored, leaving the current collection in place.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Message>("MvcDemoModel.FK_Messages_ContactReasons", "Messages", value);
                }
            }
        }
        #endregion
    }

    [EdmEntityTypeAttribute(NamespaceName = "MvcDemoModel", Name = "Message")]
    [Serializable()]
    [DataContractAttribute(IsReference = true)]
    [MetadataTypeAttribute(typeof(MessageMetaData))]
    public partial class Message : EntityObject
    {
        #region Factory Method
        /// <summary>
        /// Create a new Message object.
        /// </summary>
        public static Message CreateMessage(global::System.Int32 messageId, global::System.String name, global::System.String email, global::System.String subject, global::System.String message1)
        {
            // The factory leaves ContactReasonId null, so the message starts with no reason.
            Message message = new Message();
            message.MessageId = messageId;
            message.Name = name;
            message.Email = email;
            message.Subject = subject;
            message.Message1 = message1;
            return message;
        }
        #endregion

        #region Primitive Properties
        private global::System.Int32 _MessageId;
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        public global::System.Int32 MessageId
        {
            get
            {
                return _MessageId;
            }
            set
            {
                // Same equality guard as the contact reason key: an unchanged id raises no events.
                if (_MessageId != value)
                {
                    OnMessageIdChanging(value);
                    ReportPropertyChanging("MessageId");
                    _MessageId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("MessageId");
                    OnMessageIdChanged();
                }
            }
        }
        partial void OnMessageIdChanging(global::System.Int32 value);
        partial void OnMessageIdChanged();

        private global::System.String _Name;
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                OnNameChanging(value);
                ReportPropertyChanging("Name");
                // Name, Email, Subject and Message1 all reject null the same way, since each
                // passes false as the nullable flag.
                _Name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
                OnNameChanged();
            }
        }
        partial void OnNameChanging(global::System.String value);
        partial void OnNameChanged();

        private global::System.String _Email;
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.String Email
        {
            get
            {
                return _Email;
            }
            set
            {
                OnEmailChanging(value);
                ReportPropertyChanging("Email");
                _Email = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Email");
                OnEmailChanged();
            }
        }
        partial void OnEmailChanging(global::System.String value);
        partial void OnEmailChanged();

        private global::System.Nullable<global::System.Int32> _ContactReasonId;
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Int32> ContactReasonId
        {
            get
            {
                return _ContactReasonId;
            }
            set
            {
                // This is the one nullable scalar on Message: null is stored as is, and the setter
                // has no equality guard.
                OnContactReasonIdChanging(value);
                ReportPropertyChanging("ContactReasonId");
                _ContactReasonId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ContactReasonId");
                OnContactReasonIdChanged();
            }
        }
        partial void OnContactReasonIdChanging(global::System.Nullable<global::System.Int32> value);
        partial void OnContactReasonIdChanged();

        private global::System.String _Subject;
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.String Subject
        {
            get
            {
                return _Subject;
            }
            set
            {
                OnSubjectChanging(value);
                ReportPropertyChanging("Subject");
                _Subject = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Subject");
                OnSubjectChanged();
            }
        }
        partial void OnSubjectChanging(global::System.String value);
        partial void OnSubjectChanged();

        private global::System.String _Message1;
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.String Message1
        {
            get
            {
                return _Message1;
            }
            set
            {
                OnMessage1Changing(value);
                ReportPropertyChanging("Message1");
                _Message1 = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Message1");
                OnMessage1Changed();
            }
        }
        partial void OnMessage1Changing(global::System.String value);
        partial void OnMessage1Changed();
        #endregion

        #region Navigation Properties
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MvcDemoModel", "FK_Messages_ContactReasons", "ContactReasons")]
        public ContactReason ContactReason
        {
            get
            {
                // Value is null when no contact reason is set or loaded for this message.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ContactReason>("MvcDemoModel.FK_Messages_ContactReasons", "ContactReasons").Value;
            }
            // Assigning replaces the related reason; assigning null clears the link.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ContactReason>("MvcDemoModel.FK_Messages_ContactReasons", "ContactReasons").Value = value;
            }
        }
        /// <summary>
        /// Exposes the reference object itself, so callers can load or inspect the relationship
        /// directly; Browsable(false) keeps it out of designer property lists.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<ContactReason> ContactReasonReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ContactReason>("MvcDemoModel.FK_Messages_ContactReasons", "ContactReasons");
            }
            set
            {
                // A null assignment is ignored, as with the collection setter on ContactReason.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<ContactReason>("MvcDemoModel.FK_Messages_ContactReasons", "ContactReasons", value);
                }
            }
        }
        #endregion

        #region Logic

        /// <summary>
        /// Builds the dropdown for the contact form: a "Select..." placeholder with an empty value
        /// first, then one item per reason in the order CacheManager returns them (sorted by text).
        /// Union compares SelectListItem instances by reference, so every newly built item is kept.
        /// HttpContext.Current must be set, so this only works inside a request. On POST the cached
        /// list is used when present; on GET the list is reloaded from the database and the cache
        /// is refreshed.
        /// </summary>
        public IEnumerable<SelectListItem> ContactReasonsList
        {
            get
            {
                return new[]
                    {
                        new SelectListItem
                            {
                                // The placeholder is selected only when the id is 0. When the id
                                // is null, "null == 0" is false and no reason matches either, so
                                // nothing is marked selected. With id 2, only the reason whose id
                                // is 2 is selected.
                                Selected = ContactReasonId == 0,
                                Text = "Select...",
                                Value = string.Empty
                            }
                    }.Union(CacheManager.GetContactReasons(System.Web.HttpContext.Current.Request.HttpMethod == "POST").Select(c => new SelectListItem
                        {
                            Selected = c.ContactReasonId == this.ContactReasonId,
                            Text = c.ContactReasonText,
                            Value = c.ContactReasonId.ToString(System.Globalization.CultureInfo.InvariantCulture)
                        }));
            }
        }

        /// <summary>
        /// Persists this message in a new context only when ContactReasonId is 1. Any other value,
        /// including null, writes nothing and returns false with an apology text. Every path
        /// assigns the out message, and every exception becomes false with a generic text.
        /// </summary>
        public bool Save(out string message)
        {
            try
            {
                // The using block disposes the context on each path, including the early returns.
                using (var m = new MvcDemoEntities())
                {
                    if (this.ContactReasonId == 1)
                    {
                        // Attaches this very instance to the new context as an added entity.
                        m.Messages.AddObject(this);
                        message = "Your message was saved successfully. Thank you for your appreciation!";
                        // The success text is assigned before saving; if SaveChanges throws, the
                        // catch overwrites it, so the caller never sees success for a failed
                        // insert.
                        m.SaveChanges();
                        return true;
                    }
                    else
                    {
                        message = "We are sorry you were disappointed.";
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                // The exception itself is discarded; only the generic text reaches the caller.
                message = "An unexpected error occured.";
                return false;
            }
        }

        #endregion
    }
}
