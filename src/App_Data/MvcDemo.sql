-- The contact form's database; script/start runs this when App_Data/MvcDemo.db is missing.
CREATE TABLE ContactReasons (
    ContactReasonId INTEGER NOT NULL PRIMARY KEY,
    ContactReasonText NVARCHAR(100) NOT NULL
);

CREATE TABLE Messages (
    MessageId INTEGER PRIMARY KEY AUTOINCREMENT,
    Name NVARCHAR(100) NOT NULL,
    Email NVARCHAR(100) NOT NULL,
    ContactReasonId INTEGER NULL REFERENCES ContactReasons (ContactReasonId),
    Subject NVARCHAR(200) NOT NULL,
    Message NVARCHAR(4000) NOT NULL
);

-- Reason 1 is the one whose messages Message.Save stores.
INSERT INTO ContactReasons (ContactReasonId, ContactReasonText) VALUES (1, 'Appreciation');
INSERT INTO ContactReasons (ContactReasonId, ContactReasonText) VALUES (2, 'Question');
INSERT INTO ContactReasons (ContactReasonId, ContactReasonText) VALUES (3, 'Complaint');
