INSERT INTO employees VALUES ('E1','Ann','B','Lee',NULL),('E2','Bob','C','Kim','E1'),('E3','Cy','D','Ray','E1'),('E4','Di','E','Fox',NULL);
INSERT INTO employee_access VALUES ('E1',33346),('E1',33347),('E1',33349),('E2',33346),('E2',33347),('E3',33346);
INSERT INTO bills VALUES (101,'ACC-1001','2026-11-01',230.00),(102,'ACC-1002','2026-11-02',120.00);
INSERT INTO payments VALUES (501,101,'2026-11-20',100.00);
INSERT INTO line_items VALUES (1001,101,'SVC','Monthly service','Charge','Phone',150.00,100.00,0),(1002,101,'EQP','Equipment rental','Charge','Phone',50.00,0,1),
	(1003,101,'LATE','Late fee','Fee','Phone',30.00,0,0),(1004,102,'SVC','Monthly service','Charge','Internet',80.00,0,1),(1005,102,'INST','Installation','Fee','Internet',40.00,0,0);
INSERT INTO line_item_pending_states VALUES (1003,'Disputed','Pending'),(1003,'Undisputed','Pending'),(1005,'Disputed','Immediate');
INSERT INTO log_types VALUES ('AUD','Audit trail');
INSERT INTO dispute_reasons VALUES ('WRONG','Wrong charge','E2','AUD'),('DUP','Duplicate charge',NULL,NULL);
INSERT INTO resolution_reasons VALUES ('CREDIT','Credit issued','AUD'),('VALID','Charge is valid',NULL);
INSERT INTO disputes (bill_key, line_item_key, payment_key, reason, assigned_to, assigned_on, disputed_by, disputed_on, comments) VALUES
	(1,1002,1,'DUP','E2','2026-11-05 09:00:00','E1','2026-11-05 09:00:00','Billed twice.'),
	(1,1,501,'WRONG','E3','2026-11-21 10:30:00','E2','2026-11-21 10:30:00','Payment applied to the wrong bill.'),
	(1,1004,1,'DUP','E1','2026-11-06 14:00:00','E3','2026-11-06 14:00:00','');
