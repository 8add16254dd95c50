-- The plainest rows the pages need: one user of each role (and a second plain user and handler),
-- groups, categories, status and priority names, and a few info, FAQ and knowledge-base items.
INSERT INTO Users VALUES
  ('anna', 'Anna Andersson', 'anna@example.com', '010-111', '070-111', FALSE, FALSE, FALSE),
  ('bertil', 'Bertil Berg', '', '010-222', '', FALSE, FALSE, FALSE),
  ('hans', 'Hans Handläggare', 'hans@example.com', '010-333', '', TRUE, FALSE, FALSE),
  ('hugo', 'Hugo Holm', 'hugo@example.com', '010-444', '', TRUE, FALSE, FALSE),
  ('dora', 'Dora Beslut', 'dora@example.com', '010-555', '', FALSE, TRUE, FALSE),
  ('adam', 'Adam Admin', 'adam@example.com', '010-666', '', FALSE, FALSE, TRUE);
INSERT INTO CaseGroups (CaseGroupName) VALUES ('IT-support'), ('Fastighet');
INSERT INTO CaseCategories VALUES ('Dator', 'Skrivare', NULL), ('Dator', 'Nätverk', 'Wifi');
INSERT INTO Translations VALUES
  ('Enum', 'CaseStatusNew', 'SV', 'Ny'), ('Enum', 'CaseStatusInProgress', 'SV', 'Pågående'),
  ('Enum', 'CaseStatusWaiting', 'SV', 'Vilande'), ('Enum', 'CaseStatusFinished', 'SV', 'Avslutad'),
  ('Enum', 'CaseStatusFinishedApproved', 'SV', 'Godkänd'), ('Enum', 'CaseStatusFinishedRejected', 'SV', 'Ej godkänd'),
  ('Enum', 'CasePriorityLow', 'SV', 'Låg'), ('Enum', 'CasePriorityNormal', 'SV', 'Normal'),
  ('Enum', 'CasePriorityHigh', 'SV', 'Hög');
INSERT INTO Info (InfoType, title, text, date) VALUES
  ('INFO', 'Välkommen till helpdesk', 'Här anmäler du ärenden.', '2026-01-10'),
  ('INFO', 'Nytt telefonnummer', 'Supporten nås på 010-100.', '2026-02-10'),
  ('INFO', 'Planerat avbrott', 'Servrarna startas om på lördag.', '2026-03-10'),
  ('INFO', 'Ny skrivare', 'Plan 2 har fått en ny skrivare.', '2026-04-10'),
  ('FAQ', 'Hur byter jag lösenord?', 'Tryck Ctrl+Alt+Del och välj Byt lösenord.', '2026-02-01'),
  ('KB', 'Skrivaren skriver inte ut', 'Kontrollera att skrivaren är påslagen.', '2026-02-02');
