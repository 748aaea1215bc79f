create table AA_RequirementClass (id nvarchar(50) not null primary key, crclasscode nvarchar(50) not null, bSystem int not null default 0);
